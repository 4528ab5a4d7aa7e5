// Stand-in for the steel host's settings library: values kept in the user's registry (here Mono's own registry
// store) under the settings' key paths, and the names of its well-known keys and instances.
using Microsoft.Win32;

namespace Autodesk.AdvanceSteel.ASSettings
{
    public static class ASSettingsUtils
    {
        /// <summary>The key under which the machine's environment settings (data folders) stand.</summary>
        public const string ASSettingsPath_MachineEnvironment = @"Software\SteelHost\MachineEnvironment";

        /// <summary>The SQL Server LocalDB instance that holds the steel databases.</summary>
        public const string DefaultSQLServerLocalDbInstanceName = "MSSQLLocalDB";
    }

    public sealed class ASSettingsHandler
    {
        public static ASSettingsHandler Instance { get; } = new ASSettingsHandler();

        /// <summary>The value stored under the key path and name, or the default when none is stored.</summary>
        public object GetValue(string keyPath, string name, object defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
            {
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }
    }
}
