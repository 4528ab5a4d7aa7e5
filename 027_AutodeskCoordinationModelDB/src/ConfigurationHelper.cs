/*
 * Reads the CloudCoordinationModelPagePath app setting from the running executable's own .config
 * file into PagePath, through a lazily created singleton. Initialize does its work only once. A
 * missing file or key leaves PagePath unset instead of throwing.
 */
using System;
using System.Configuration;
using System.Diagnostics;

namespace Autodesk.CoordinationModelDB
{
    public class ConfigurationHelper
    {
        private static ConfigurationHelper _Instance = null;

        private bool _bInitialized = false;
        public static ConfigurationHelper Instance
        {
            get
            {
                if (null == _Instance)
                {
                    _Instance = new ConfigurationHelper();

                }
                return _Instance;
            }
        }

        public String PagePath { get; internal set; }

        private ConfigurationHelper()
        {
        }

        public void Initialize()
        {
            if (!_bInitialized)
            {
                try
                {
                    // The config path is derived from the host process's main module, so the
                    // setting comes from that executable's config file, not from this library's.
                    String exePath = Process.GetCurrentProcess().MainModule.FileName;
                    
                    // Getting Appsetting value! 
                    String configPath = exePath + ".config";
                    ExeConfigurationFileMap configMap = new ExeConfigurationFileMap();
                    configMap.ExeConfigFilename = configPath;
                    Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);

                    // Get App Settings value by key
                    string PagePathvalue = config.AppSettings.Settings["CloudCoordinationModelPagePath"].Value;

                // A missing key makes the lookup above throw; the catch swallows it and PagePath
                // stays as it was.
                if (!String.IsNullOrEmpty(PagePathvalue))
                {
                    PagePath = PagePathvalue;
                }
                }
                catch (Exception)
                {
                }


                // Set even after a failure, so a later Initialize call does not retry reading the
                // file.
                _bInitialized = true;
            }
        }
    }
}
