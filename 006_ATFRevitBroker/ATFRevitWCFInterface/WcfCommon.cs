using System;

namespace ATFRevitWCFInterface
{
    /// <summary>
    /// Where the engine listens and the broker connects: on this machine, the setting ATF_RCE_URL where it is set.
    /// </summary>
    public static class WcfCommon
    {
        public static string Url => Environment.GetEnvironmentVariable( "ATF_RCE_URL" ) ?? "net.tcp://localhost:8736/ATFRevitRCEHost";
    }
}
