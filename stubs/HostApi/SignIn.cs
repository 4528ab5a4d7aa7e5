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

        public bool IsTokenExpired() { return IsLoggedIn() && DateTime.UtcNow >= expires; }

        public void RefreshToken(bool wait) { if (IsLoggedIn()) expires = DateTime.UtcNow.AddHours(1); }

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
        public void Login() { Console.WriteLine("[sign-in] not signed in"); }
    }
}
