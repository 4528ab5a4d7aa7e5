// The add-in's user settings.
namespace EnergyAnalysis.Properties
{
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get { return defaultInstance; } }

        /// <summary>True until the first-run dialog was accepted.</summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool FirstExperience
        {
            get { return (bool)this["FirstExperience"]; }
            set { this["FirstExperience"] = value; }
        }

        // The last submitted run (RevitApiHelper).
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("-1")]
        public int ResultRunType
        {
            get { return (int)this["ResultRunType"]; }
            set { this["ResultRunType"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        public string ResultPath
        {
            get { return (string)this["ResultPath"]; }
            set { this["ResultPath"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        public string ResultUserId
        {
            get { return (string)this["ResultUserId"]; }
            set { this["ResultUserId"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        public string ResultModelName
        {
            get { return (string)this["ResultModelName"]; }
            set { this["ResultModelName"] = value; }
        }
    }
}
