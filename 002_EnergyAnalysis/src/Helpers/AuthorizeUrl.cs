using System;

namespace EnergyAnalysis.Helpers
{
    public static class AuthorizeUrl
    {
        /// <summary>The sign-in redirect that opens the target URL as the signed-in user.</summary>
        public static string Get(string targetUrl, string ssoUrl)
        {
            return ssoUrl + "?redirect=" + Uri.EscapeDataString(targetUrl);
        }
    }
}
