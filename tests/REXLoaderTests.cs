// Part 030: the extension framework's helpers: the logger (its file, levels and the framework's log dialog),
// version control from the framework's configuration with the code's fallbacks, and the framework's texts.
using System;
using System.IO;
using Autodesk.REX.Framework;
using Microsoft.Win32;
using REX.Common;
using Xunit;

namespace Tests
{
    public class REXLoaderTests
    {
        /// <summary>
        /// Console.Out is swapped for a string writer only while the action runs, and is restored
        /// in finally even if the action throws. Console.Out belongs to the whole process, so
        /// anything else written to it in the meantime also lands in the capture.
        /// </summary>
        private static string Capture(Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        [Fact]
        public void LoggerWritesTheEntriesWithinItsLevelToItsFile()
        {
            // A new file name for each run keeps the expected lines from mixing with entries left
            // by an earlier run.
            string file = Path.Combine(Path.GetTempPath(), "rex-" + Guid.NewGuid().ToString("N") + ".log");
            // NOTICE is the logger's level here, so the DEBUG entry below it is left out. The
            // one-argument Log writes at NOTICE, which shows up as [N].
            REXLogger.Set("Tests", file, "{level} {message}", REXLogger.Level.NOTICE);
            REXLogger.Log(REXLogger.Level.WARNING, "REX warning");
            REXLogger.Log(REXLogger.Level.DEBUG, "REX debug");
            REXLogger.Log("REX entry at the logger's level");
            // An entry passed with true as its third argument is expected to stay out of the file,
            // even at ERROR.
            REXLogger.Log(REXLogger.Level.ERROR, "Revit error", true);
            REXLogger.Log(REXLogger.Level.CRITICAL, "REX failure");
            // The format writes each level as a bracketed letter before the message: WARNING as
            // [W], NOTICE as [N], CRITICAL as [C].
            Assert.Equal(new[] { "[W] REX warning", "[N] REX entry at the logger's level", "[C] REX failure" }, File.ReadAllLines(file));
            File.Delete(file);
        }

        [Fact]
        public void CriticalEntriesAndTheRegistryFlagShowTheLogDialog()
        {
            // A REXSystem is created first. The test then reads and writes the registry data
            // through REXEnvironment.Current.
            new REXSystem();
            // MonitorAllExceptions is deleted under the current user's key both before and after
            // the test, so the test starts with the flag unset and leaves none behind.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Autodesk\\Extensions"))
                key.DeleteValue("MonitorAllExceptions", false);
            try
            {
                REXLogger.Set("Tests", "");
                // With the flag unset, an ERROR entry opens no dialog, and reading the missing
                // flag gives 0.
                Assert.DoesNotContain("[log dialog]", Capture(() => REXLogger.Log(REXLogger.Level.ERROR, "REX error")));
                Assert.Equal(0, REXEnvironment.Current.GetRegistryData("MonitorAllExceptions"));
                // A CRITICAL entry opens the dialog even while the flag is unset.
                Assert.Contains("[log dialog] REX failure", Capture(() => REXLogger.Log(REXLogger.Level.CRITICAL, "REX failure")));

                // With the flag set to 1, even a WARNING opens the dialog, except for an entry
                // passed with true as its third argument.
                REXEnvironment.Current.SetRegistryData("MonitorAllExceptions", 1);
                Assert.Contains("[log dialog] REX warning", Capture(() => REXLogger.Log(REXLogger.Level.WARNING, "REX warning")));
                Assert.DoesNotContain("[log dialog]", Capture(() => REXLogger.Log(REXLogger.Level.WARNING, "Revit warning", true)));
            }
            finally
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Autodesk\\Extensions"))
                    key.DeleteValue("MonitorAllExceptions", false);
            }
        }

        [Fact]
        public void VersionsComeFromTheConfigurationOrTheFallbacks()
        {
            // With no configuration file in the bin folder yet, every one of these values comes
            // from the code's fallbacks.
            Assert.Equal("2022", REXVersionControl.ENG_DedicatedVersionName);
            Assert.Equal("2021", REXConst.ENG_DedicatedCompatibileVersionName);
            Assert.Equal(new[] { "20.0", "21.0" }, REXVersionControl.REX_ACadVersions);
            Assert.Equal("RCad2", REXVersionControl.REX_RCadConnection);
            Assert.Equal("Civil3D2022", REXVersionControl.REX_Civil3DConnection);

            string folder = Path.Combine(HostRunner.BinFolder, "Configuration");
            Directory.CreateDirectory(folder);
            // The file written here changes every value. Because the asserts that follow see the
            // new values, the properties must read the file again rather than keep their first
            // answers.
            File.WriteAllText(Path.Combine(folder, "REXConfiguration.xml"), @"<REXConfiguration VersionName=""2023"" CompatibileVersionName=""2022"">
  <Product Name=""arc"" Versions=""24.2;24.3"" Platform=""9031"" Connection=""RCad3"" />
  <Product Name=""civil3d"" Platform=""9001"" ProgId=""AeccXUiLand.AeccApplication.9.0"" />
  <Product Name=""rsa"" Versions=""30.1"" />
</REXConfiguration>");
            try
            {
                Assert.Equal("2023", REXVersionControl.ENG_DedicatedVersionName);
                Assert.Equal("2022", REXConst.ENG_DedicatedCompatibileVersionName);
                Assert.Equal(new[] { "24.2", "24.3" }, REXVersionControl.REX_ACadVersions);
                Assert.Equal(new[] { "30.1" }, REXVersionControl.REX_RSAVersions);
                Assert.Equal("RCad3", REXVersionControl.REX_RCadConnection);
                // The civil3d product has no Connection attribute, so its connection is null
                // rather than the fallback, while its ProgId is taken from the file.
                Assert.Null(REXVersionControl.REX_Civil3DConnection);
                Assert.Equal("AeccXUiLand.AeccApplication.9.0", REXConst.REX_Civil3DProgIdApp);
            }
            finally
            {
                // The Configuration folder is removed in finally, so later reads fall back to the
                // code's values again.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SystemTextsComeFromTheFramework()
        {
            // The system text is looked up through a REXSystem by the REXInitialization key.
            Assert.Equal("Initializing Extensions...", REXTexts.GetSystemText(new REXSystem(), REXTexts.REXInitialization));
        }
    }
}
