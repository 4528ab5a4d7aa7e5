using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace EnergyAnalysis.Helpers
{
    /// <summary>Submits an exported gbXML file to the analysis service.</summary>
    public class InsightClient
    {
        private readonly LogCommentToJournal m_log;

        public InsightClient(LogCommentToJournal log)
        {
            m_log = log;
        }

        /// <summary>
        /// Posts the gbXML file for a run of the given type with the user's token; returns the service's
        /// JSON reply (it names the run's dashboard path).
        /// </summary>
        public async Task<string> Simulate(string gbxmlPath, Constants.InsightRunType runType, string oauthToken)
        {
            using (var client = new HttpClient())
            using (var content = new StringContent(File.ReadAllText(gbxmlPath)))
            {
                content.Headers.ContentType = new MediaTypeHeaderValue("application/xml");
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", oauthToken);
                HttpResponseMessage response = await client.PostAsync(Config.instance.InsightXUrl + "/simulate?runType=" + runType, content);
                string reply = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    m_log.LogException("Simulate: " + (int)response.StatusCode + " " + reply);
                return reply;
            }
        }
    }
}
