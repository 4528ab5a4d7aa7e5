using System;

namespace EnergyAnalysis.Helpers
{
    /// <summary>
    /// The addresses of the analysis service, its sign-in redirect and its dashboards. They are read from
    /// the setting ENERGY_ANALYSIS_URL (environment variable; default http://localhost:8750), the service's
    /// base address.
    /// </summary>
    public class Config
    {
        public static readonly Config instance = new Config();

        private Config()
        {
            string server = (Environment.GetEnvironmentVariable("ENERGY_ANALYSIS_URL") ?? "http://localhost:8750").TrimEnd('/');
            InsightXUrl = server + "/insightx";
            SSOUrl = server + "/sso";
            Insight360Url = server + "/insight360";
        }

        /// <summary>The analysis service; a dashboard path is appended to it.</summary>
        public string InsightXUrl { get; }

        /// <summary>The sign-in redirect that opens a page as the signed-in user.</summary>
        public string SSOUrl { get; }

        /// <summary>The dashboards of models submitted earlier.</summary>
        public string Insight360Url { get; }
    }
}
