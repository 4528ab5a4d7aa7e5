// Stand-in for the extension framework's environment: its settings in the registry (HKCU\SOFTWARE\Autodesk\Extensions;
// under Mono the registry is Mono's own file store), its log dialog, which prints the message like the host's dialogs,
// and where its modules are installed, one folder a module: the setting REX_MODULES names the folder that holds them
// (default: the REX folder beside this assembly).
using System;
using System.IO;
using Microsoft.Win32;

namespace Autodesk.REX.Framework
{
    public class REXEnvironment
    {
        private const string RegistryKey = "SOFTWARE\\Autodesk\\Extensions";

        public enum PathType { Acad }

        /// <summary>The environment of the running framework session (set when its system starts), else null.</summary>
        public static REXEnvironment Current { get; internal set; }

        public object GetRegistryData(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKey))
                return key == null ? null : key.GetValue(name);
        }

        public void SetRegistryData(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKey))
                key.SetValue(name, value);
        }

        /// <summary>The folder of the named module, or an empty string when no such module is installed.</summary>
        public string GetModulePath(PathType type, string moduleName)
        {
            string modules = Environment.GetEnvironmentVariable("REX_MODULES") ?? Path.Combine(Path.GetDirectoryName(typeof(REXEnvironment).Assembly.Location), "REX");
            string path = Path.Combine(modules, moduleName);
            return Directory.Exists(path) ? path : "";
        }

        /// <summary>Shows the framework's log with the message.</summary>
        public static void ShowLogDialog(string message)
        {
            Console.WriteLine("[log dialog] " + message);
        }
    }
}
