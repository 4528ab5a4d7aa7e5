using System;
using System.Diagnostics;
using System.Web;
using EnergyAnalysis.Helpers;

namespace EnergyAnalysis
{
    /// <summary>
    /// This class does the job of showing a web browser that displays Insight360 for the
    /// specified model or dashboard.
    /// </summary>
    public class ShowInsight360 : IDisposable
    {
        /// <summary>
        /// Copy of the shared configuration, taken at construction.
        /// </summary>
        private Config _config;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShowInsight360()
        {
            _config = Config.instance;
        }

        /// <summary>
        /// Holds no resources; the method is empty and exists to satisfy IDisposable.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Shows a web browser that displays Insight360 for the specified model or dashboard.
        /// </summary>
        /// <param name="modelId">The model ID of an existing model or null. If this parameter has
        /// a valid value, that model will be displayed, otherwise we show Insight360 for the last
        /// model submitted from the Tool.</param>
        /// <param name="dashboardToken">The dashboard token for an existing dashboard or null.
        /// If this parameter has a valid value, that dashboard will be displayed.</param>
        public void Show(int? modelId, Guid? dashboardToken)
        {
            string insight360Url = _GetInsight360Url(modelId, dashboardToken);

            // The target URL is wrapped by the sign-in redirect so the browser opens it as the
            // signed-in user.
            string redirectingUrl = AuthorizeUrl.Get(insight360Url, _config.SSOUrl);

            // Start web browser...
            Process.Start(redirectingUrl);
        }

        /// <summary>
        /// Gets the Insight360 URL for the specified dashboard.
        /// </summary>
        /// <param name="modelId">The model ID of an existing model, or null.</param>
        /// <param name="dashboardToken">The dashboard token for an existing dashboard or null.</param>
        /// <returns>The Insight360 URL to display the specified dashboard.</returns>
        private string _GetInsight360Url(int? modelId, Guid? dashboardToken)
        {
            Config config = Config.instance;
            // A model id wins over a dashboard token when both are given; with neither, the
            // general Insight page is used. For example, id 42 gives the base URL followed by
            // /Model/42.
            if (modelId.HasValue)
            {
                // Show data for specified model ID...
                return string.Format("{0}/Model/{1}", config.Insight360Url, modelId);
            }
            else if (dashboardToken.HasValue)
            {
                // Show data for specified dashboard token...
                return string.Format("{0}/ECR?dashboardToken={1}", config.Insight360Url, dashboardToken);
            }
            else
            {
                // Show data for last model submitted from the Tool...
                return string.Format("{0}/Insight", config.Insight360Url);
            }
        }
    }
}
