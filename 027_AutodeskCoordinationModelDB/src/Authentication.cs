/*
 * Wraps a shared web-services session to report whether the user is signed in, to supply its
 * OAuth2 access token and user name, and to restore a usable session. EnsureValidToken shows the
 * login dialog through the UI instance only while ShowLoginUI is set, then refreshes an expired
 * token. AuthenticationProviderImpl passes the same token to the drawing library once Initialize
 * has registered it.
 */
using System;
using Autodesk.Revit;

namespace Autodesk.CoordinationModelDB
{
    public class Authenticator
    {
        public static AdWebServicesBase Instance
        {
            get
            {
                return AdWebServicesBase.GetInstance();
            }
        }

        public static AdWebServicesBaseUI InstanceUI
        {
            get
            {
                return AdWebServicesBaseUI.GetInstance();
            }
        }

        /// <summary>
        /// Cleared after the first failed or cancelled login prompt, so later calls in this process
        /// skip the dialog and only recheck the session.
        /// </summary>
        private static bool ShowLoginUI = true;

        public static Authenticator GetInstance()
        {
            return new Authenticator();
        }

        public static String GetToken()
        {
            String token = Instance.GetOAuth2AccessToken();
            return token;
        }

        public static String GetUserId()
        {
            return Instance.GetLoginUserName();
        }

        /// <summary>
        /// Read-only check: false when not logged in, when the login has expired or when the token
        /// has expired. Unlike EnsureValidToken it never prompts or refreshes.
        /// </summary>
        public static bool IsLoginValid()
        {
            if (!Instance.IsLoggedIn() || Instance.IsLoginExpired())
            {
                return false;
            }

            if (Instance.IsTokenExpired())
            {
                return false;
            }

            return true;
        }

        public static bool EnsureValidToken()
        {
            bool bIsLoggedIn = Instance.IsLoggedIn();
            bool bIsLoginExpired = Instance.IsLoginExpired();

            if (!bIsLoggedIn || bIsLoginExpired)
            {
                // With the prompt disabled, control falls through to the recheck below, which
                // fails unless the session became valid some other way.
                if (ShowLoginUI)
                {
                    // logging required
                    bool bOK = InstanceUI.Login();
                    if (!bOK)
                    {
                        ShowLoginUI = false;
                        return false;
                    }
                }

                // recheck after login
                bIsLoggedIn = Instance.IsLoggedIn();
                bIsLoginExpired = Instance.IsLoginExpired();
                if (!Instance.IsLoggedIn() || Instance.IsLoginExpired())
                {
                    return false;
                }
            }

            bool bIsTokenExpired = Instance.IsTokenExpired();
            // A valid login with an expired token gets one refresh attempt; a failed refresh
            // returns false without prompting.
            if (bIsTokenExpired)
            {
                // refresh token
                bool bOK = Instance.RefreshToken(true);
                if (!bOK)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class AuthenticationProviderImpl : NavisworksDrawing.AuthenticationProvider
    {
        public static void Initialize()
        {
            // Registers a new provider through SetInstance, so drawing code that asks the provider
            // for a token gets Authenticator.GetToken.
            SetInstance(new AuthenticationProviderImpl());
        }
        
        public override string GetToken()
        {
            return Authenticator.GetToken();
        }
    }
}
