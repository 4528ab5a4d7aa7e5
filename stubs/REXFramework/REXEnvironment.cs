// Stand-in for the extension framework's environment: its settings in the registry (HKCU\SOFTWARE\Autodesk\Extensions;
// under Mono the registry is Mono's own file store) and its log dialog, which prints the message like the host's dialogs.
using System;
using Microsoft.Win32;

namespace Autodesk.REX.Framework
{
    public class REXEnvironment
    {
        private const string RegistryKey = "SOFTWARE\\Autodesk\\Extensions";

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

        /// <summary>Shows the framework's log with the message.</summary>
        public static void ShowLogDialog(string message)
        {
            Console.WriteLine("[log dialog] " + message);
        }
    }
}
