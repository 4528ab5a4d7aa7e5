/*
 * Opens the last stored Insight dashboard in the browser for the signed-in user, after showing the
 * login UI if nobody is signed in. The dashboard path and user id are read through the same
 * RevitApiHelper getters that GenerateInsightX uses.
 */
using Autodesk.Revit.UI;
using EnergyAnalysis.Helpers;
using System.Diagnostics;

namespace EnergyAnalysis
{
    public class ShowInsightX
    {
        private Config _config;
        
        public void showResults(UIApplication uiApp)
        {
            RevitApiHelper helper = new RevitApiHelper(uiApp);
            
            bool ADPLogin = Autodesk.Revit.AdWebServicesBase.GetInstance().IsLoggedIn();
            if (ADPLogin.Equals(false))
            {
                Autodesk.Revit.AdWebServicesBaseUI.GetInstance().Login();
            }

            string currentJalranixGuid = Autodesk.Revit.AdWebServicesBase.GetInstance().GetUserId();

            string lastJalranixGuid = helper.GetResultJalranixGuid();

            // Results open only when the stored user id equals the current one. Any other
            // signed-in user gets a message instead of the stored dashboard.
            if (currentJalranixGuid.Equals(lastJalranixGuid))
            {
                string lastDashPath = helper.GetResultPath();

                _config = Config.instance;
                string InsightURL = Config.instance.InsightXUrl;
                // The path is appended to the base URL unchanged, then passed through
                // AuthorizeUrl.Get with the SSO URL.
                string DashURL = InsightURL + lastDashPath;
                string redirectingUrl = AuthorizeUrl.Get(DashURL, _config.SSOUrl);
                Process.Start(redirectingUrl);
            }
            else
            {
                TaskDialog.Show("No Results available.", "There are no simulation results available. Please submit one.");
            }
        }
    }
}
