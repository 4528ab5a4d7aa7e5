// Stand-in for the host's sign-in service: nobody is signed in unless a test's own call signs in
// (SignInForTest); the sign-in dialog cannot be shown here, so Login leaves the user signed out.
using System;

namespace Autodesk.Revit
{
    public class AdWebServicesBase
    {
        private static readonly AdWebServicesBase instance = new AdWebServicesBase();
        private string userId = "", token = "";
        private DateTime expires;

        public static AdWebServicesBase GetInstance() { return instance; }

        public bool IsLoggedIn() { return userId.Length > 0; }

        public string GetUserId() { return userId; }

        /// <summary>The signed-in user's name: the stand-in knows its users by their ids.</summary>
        public string GetLoginUserName() { return userId; }

        /// <summary>A sign-in here lasts the session.</summary>
        public bool IsLoginExpired() { return false; }

        /// <summary>The stand-in signs in to the production servers.</summary>
        public bool IsUsingStagingServer() { return false; }

        public bool IsTokenExpired() { return IsLoggedIn() && DateTime.UtcNow >= expires; }

        public bool RefreshToken(bool wait) { if (IsLoggedIn()) expires = DateTime.UtcNow.AddHours(1); return IsLoggedIn(); }

        public string GetOAuth2AccessToken() { return token; }

        /// <summary>For tests only: signs a user in (an empty id signs out).</summary>
        public void SignInForTest(string user, string accessToken)
        {
            userId = user ?? "";
            token = accessToken ?? "";
            expires = DateTime.UtcNow.AddHours(1);
        }
    }

    public class AdWebServicesBaseUI
    {
        private static readonly AdWebServicesBaseUI instance = new AdWebServicesBaseUI();

        public static AdWebServicesBaseUI GetInstance() { return instance; }

        /// <summary>The sign-in dialog: not available in the stand-in, the user stays signed out.</summary>
        public bool Login() { Console.WriteLine("[sign-in] not signed in"); return false; }
    }
}
