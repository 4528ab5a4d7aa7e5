/*
 * Central place for the service host and URL roots. The host is picked from Environment, and
 * BasePath and ModelDerivativeBasePath are built from it on each read.
 */
using System;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    /// <summary>
    /// Helper class to store all the URLs.
    /// </summary>
    public class ForgeAddresses
    {
        public const string AuthorizationUrl = @"/authentication/v1/authorize";

        public const string TokenUrl = "/authentication/v1/gettoken";

        public const string RefreshTokenUrl = "/authentication/v1/refreshtoken";

        /// <summary>
        /// Defaults to Staging. Set it before the first read of Host, because the host is computed
        /// only once and later changes have no effect on it.
        /// </summary>
        public static ForgeEnvironment Environment { get; set; } = ForgeEnvironment.Staging;

        private static string _host = null;

        public static string Host
        {
            get
            {
                // Since this gets hit a lot, only parse the environment once
                if (_host == null)
                {
                    // Staging and QA map to the same host. Production and any unlisted value fall
                    // to the default branch.
                    switch (Environment)
                    {
                        case ForgeEnvironment.Staging:
                            _host = "developer-stg.api.autodesk.com";
                            break;
                        case ForgeEnvironment.QA:
                            _host = "developer-stg.api.autodesk.com";
                            break;
                        case ForgeEnvironment.Development:
                            _host = "developer-dev.api.autodesk.com";
                            break;
                        case ForgeEnvironment.Production:
                        default:
                            _host = "developer.api.autodesk.com";
                            break;
                    }
                }

                return _host;
            }
        }

        private static string QaSuffix
        {
            get
            {
                // Yields "-dev" only for QA, otherwise an empty string.
                return Environment == ForgeEnvironment.QA ? "-dev" : string.Empty;
            }
        }

        public static string BasePath
        {
            get
            {
                // Ends with '/' so that relative API paths can be appended. ClientServicesProxy
                // passes this value to each API constructor.
                return @"https://" + Host + "/";
            }
        }


        public static Uri ModelDerivativeBasePath
        {
            get
            {
                // A new Uri is built on every read. Utils.GetSvfUri appends a version id and a
                // manifest path to its string form.
                return new Uri(@"https://" + Host + "/modelderivative/v2/designdata/");
            }
        }
    }
}
