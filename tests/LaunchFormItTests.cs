// Part 012: the launch of the external modeller with its live link, started by the host stand-in through its manifest
// and reached through the bound command id, with the modeller stand-in (stubs/Modeler) set up in a registry of the
// test's own; and the conversion add-on's settings and result form.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using RFAToAXMAddon;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own temporary folder, so runs never share models, registries or
    /// settings files.
    /// </summary>
    public class LaunchFormItTests
    {
        /// <summary>
        /// A model with a 3D view (id 1), a level, and one wall given as a 4 by 0.2 by 3 box: eight
        /// corner vertices and six quad faces.
        /// </summary>
        private const string Room = @"{""Title"": ""Room"", ""Elements"": [{""Id"": 1, ""Class"": ""View3D"", ""Name"": ""{3D}""},
            {""Id"": 2, ""Class"": ""Level"", ""Name"": ""Level 1"", ""Properties"": {""Elevation"": 0.0}},
            {""Id"": 3, ""Class"": ""Wall"", ""Name"": ""W1"", ""Properties"": {""Vertices"": [[0, 0, 0], [4, 0, 0], [4, 0.2, 0], [0, 0.2, 0], [0, 0, 3], [4, 0, 3], [4, 0.2, 3], [0, 0.2, 3]],
              ""Faces"": [[0, 3, 2, 1], [4, 5, 6, 7], [0, 1, 5, 4], [1, 2, 6, 5], [2, 3, 7, 6], [3, 0, 4, 7]]}}]}";

        /// <summary>
        /// A new GUID-named folder under the temp path on every call; nothing here deletes it
        /// afterwards.
        /// </summary>
        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "launch-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        [Fact]
        public void LaunchSendsTheViewToTheModelerKeepsTheCameraInStepAndImportsWhatItSendsBack()
        {
            // The export path is fixed under the temp folder rather than the test folder. The
            // modeller start line and the ImportFromFile message below both refer to it.
            string folder = NewFolder(), model = Path.Combine(folder, "room.json"), saved = Path.Combine(folder, "saved.json");
            string export = Path.Combine(Path.GetTempPath(), "RevitExport.axm");
            File.WriteAllText(model, Room);
            // The JSON lines handed to the modeller through MODELER_MESSAGES, in order: enable
            // camera sync, one camera change, then import the exported file. The camera's up (0.5,
            // 0, 1) is deliberately not square to its forward direction (-1, 0, 0).
            File.WriteAllText(Path.Combine(folder, "messages.txt"), "{\"objectName\": \"EnableCameraSynchronization\", \"enabled\": true}\n" +
                "{\"objectName\": \"CameraChanged\", \"eye\": {\"x\": 10, \"y\": 0, \"z\": 5}, \"forward\": {\"x\": -1, \"y\": 0, \"z\": 0}, \"up\": {\"x\": 0.5, \"y\": 0, \"z\": 1}}\n" +
                "{\"objectName\": \"ImportFromFile\", \"path\": \"" + export + "\"}\n");
            // The Mono registry is pointed into the test folder, so the install step and the host
            // share a registry that is separate from the machine's. MONO_IOMAP=all makes Mono
            // match paths without regard to case.
            var settings = new Dictionary<string, string>
            {
                ["MONO_REGISTRY_PATH"] = Path.Combine(folder, "registry"), ["MONO_IOMAP"] = "all", ["MODELER_MESSAGES"] = Path.Combine(folder, "messages.txt"),
            };
            // Registers the modeller in that registry before the host starts, using the same
            // settings. The wait is capped at 30 seconds and its result is not checked.
            var setup = new ProcessStartInfo("mono", "modeler/FormIt.exe --install") { WorkingDirectory = HostRunner.BinFolder, UseShellExecute = false };
            foreach (var setting in settings) setup.EnvironmentVariables[setting.Key] = setting.Value;
            using (var process = Process.Start(setup)) process.WaitForExit(30000);

            // The first run happens before any view is open and is refused. The second, in view 1,
            // starts the modeller. The session then waits for the camera echo, saves as
            // saved.json, and waits for the modeller to report the new name.
            string output = Session(settings, "open " + model + "\nrun ID_LAUNCH_FORMIT\nview 1\nrun ID_LAUNCH_FORMIT", "[modeler] {\"eye\":{\"x\":10.0", "save " + saved,
                "[modeler] {\"documentName\":\"saved\"");

            // Outside a 3D view the command is not available; in one, the modeller gets the exported view.
            Assert.Contains("not available: ID_LAUNCH_FORMIT", output);
            Assert.Contains("ran ID_LAUNCH_FORMIT", output);
            // The modeller is started with a language flag, a -v flag and the export path.
            Assert.Contains("[modeler] started -a ENU -v " + export, output);
            // The document's name goes out at once and again once it is saved under another.
            Assert.Contains("[modeler] {\"documentName\":\"Room\",\"objectName\":\"DocumentNameChanged\"}", output);
            Assert.Contains("[modeler] {\"documentName\":\"saved\",\"objectName\":\"DocumentNameChanged\"}", output);
            // The view turns to the modeller's camera (its up made square to its forward direction) and is sent back.
            var elements = ((JArray)JObject.Parse(File.ReadAllText(saved))["Elements"]).Cast<JObject>().ToList();
            var view = elements.Single(e => (int)e["Id"] == 1)["Properties"];
            // The up direction follows from the code's squaring. (0.5, 0, 1) minus its part along
            // (-1, 0, 0), which is -0.5 × (-1, 0, 0) = (0.5, 0, 0), leaves (0, 0, 1), already of
            // length 1.
            Assert.Equal(new[] { 10.0, 0, 5, -1, 0, 0, 0, 0, 1 }, new[] { "EyePosition", "ForwardDirection", "UpDirection" }.SelectMany(p => view[p].ToObject<double[]>()));
            // Camera sync leaves the view's far clip switched off.
            Assert.Equal(0.0, (double)view["Far Clip Active"]);
            Assert.Contains("\"up\":{\"x\":0.0,\"y\":0.0,\"z\":1.0", output);
            // What it sends back, here the view it was given, is imported: the wall's six faces on its layer.
            var import = elements.Single(e => (string)e["Class"] == "ImportInstance");
            Assert.Equal("Wall", (string)import["Properties"]["Layers"]);
            Assert.Equal(6.0, (double)import["Properties"]["Faces"]);
            Assert.Contains("[modeler] closed", output);
        }

        /// <summary>
        /// No install step runs, so the registry folder is empty and the host finds no modeller.
        /// </summary>
        [Fact]
        public void LaunchWithoutTheModelerInstalledSaysSo()
        {
            string folder = NewFolder(), model = Path.Combine(folder, "room.json");
            File.WriteAllText(model, Room);
            string output = HostRunner.Run("open " + model + "\nview 1\nrun ID_LAUNCH_FORMIT",
                new Dictionary<string, string> { ["MONO_REGISTRY_PATH"] = Path.Combine(folder, "registry"), ["MONO_IOMAP"] = "all" });
            Assert.Contains("[dialog] The sketching program is not installed.", output);
            Assert.Contains("cancelled ID_LAUNCH_FORMIT", output);
            Assert.DoesNotContain("[modeler]", output);
        }

        /// <summary>Starts the host, types the commands, idles until the awaited text shows (and a few times more),
        /// then types the closing command, idles until its awaited text shows, and quits.</summary>
        private static string Session(IDictionary<string, string> settings, string commands, string awaited, string closing, string closed)
        {
            // Unlike HostRunner.Run, standard input stays open and output is read line by line, so
            // the test can answer what the host prints.
            var info = new ProcessStartInfo("mono", "Host.exe")
            {
                WorkingDirectory = HostRunner.BinFolder, UseShellExecute = false,
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            foreach (var setting in settings) info.EnvironmentVariables[setting.Key] = setting.Value;
            var output = new StringBuilder();
            using (var host = new Process { StartInfo = info })
            {
                // One handler serves both streams and runs on pool threads, hence the lock. Null
                // Data marks the end of a stream and is skipped.
                DataReceivedEventHandler collect = (s, e) => { if (e.Data != null) lock (output) output.Append(e.Data).Append('\n'); };
                host.OutputDataReceived += collect;
                host.ErrorDataReceived += collect;
                host.Start();
                host.BeginOutputReadLine();
                host.BeginErrorReadLine();
                host.StandardInput.WriteLine(commands);
                var clock = Stopwatch.StartNew();
                // This counts loop passes after the awaited text first shows. On the fifth such
                // pass (about half a second later) the closing command is sent. From then on, the
                // loop only waits for the closed text.
                int more = 5;
                // The whole exchange is capped at 60 seconds. If the closed text never shows, the
                // loop still falls through to quit and the assertions decide.
                while (clock.Elapsed < TimeSpan.FromSeconds(60))
                {
                    string text;
                    lock (output) text = output.ToString();
                    if (more == 0 && text.Contains(closed)) break;
                    if (more > 0 && text.Contains(awaited) && --more == 0) host.StandardInput.WriteLine(closing);
                    // An idle command goes out on every pass so the host keeps working on pending
                    // messages while the test waits.
                    host.StandardInput.WriteLine("idle");
                    Thread.Sleep(100);
                }
                host.StandardInput.WriteLine("quit");
                host.StandardInput.Close();
                if (!host.WaitForExit(30000)) host.Kill();
                // The parameterless WaitForExit also waits for the redirected streams to reach
                // their end, so the last lines are collected before the buffer is read.
                host.WaitForExit();
                lock (output) return output.ToString();
            }
        }

        [Fact]
        public void SettingsAreWrittenOnFirstReadAndKeptAcrossWrites()
        {
            // Settings are stored under XDG_DATA_HOME. It points at a fresh folder for this test
            // and is put back in finally.
            string previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", NewFolder());
            try
            {
                // A write before any read fails with an IOException. The first Read then yields
                // the defaults: an empty family path and the content path below.
                Assert.ThrowsAny<IOException>(() => ConfigurationHelper.Write(new RecentPaths()));
                RecentPaths paths = ConfigurationHelper.Read();
                Assert.Equal("", paths.FamilyLibraryPath);
                Assert.Equal(@"C:\FormIt360\Contents", paths.ContentLibraryPath);
                paths.FamilyLibraryPath = "/families";
                paths.ContentLibraryPath = "/contents";
                ConfigurationHelper.Write(paths);
                RecentPaths read = ConfigurationHelper.Read();
                Assert.Equal(new[] { "/families", "/contents" }, new[] { read.FamilyLibraryPath, read.ContentLibraryPath });
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
            }
        }

        [Fact]
        public void ResultFormOffersTheLogOnlyOnFailure()
        {
            // The same log path is used for both outcomes. The form is shown so that Visible
            // reports the button's real state.
            foreach (bool success in new[] { true, false })
            {
                using (var form = new ConversionResultForm("/tmp/conversion.log", success))
                {
                    form.Show();
                    Assert.Equal(success ? "Conversion succeeded" : "Conversion failed", form.Text);
                    Assert.Equal(!success, form.Controls.Find("detailButton", true).Single().Visible);
                    Assert.Equal(success ? "The family was converted." : "The family could not be converted. Open the log for more details.",
                        form.Controls.Find("messageLabel", true).Single().Text);
                }
            }
        }
    }
}
