// Stand-in for the maker's cloud SDK: the API clients that part 027 calls. The cloud is this machine: a client sends
// each request to the address of the setting CLOUD_API_URL (default http://localhost:8760) with the path that the
// cloud's REST API gives the call, and its access token as the bearer token; a client without a token sends nothing.
// An answer is a DynamicJsonResponse; an answer other than success throws.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Autodesk.Forge.Client;
using Autodesk.Forge.Model;
using Newtonsoft.Json.Linq;

namespace Autodesk.Forge
{
    public interface IHubsApi { }

    public interface IProjectsApi { }

    public interface IFoldersApi { }

    public interface IVersionsApi { }

    public interface IItemsApi
    {
        Task<ApiResponse<dynamic>> GetItemAsyncWithHttpInfo(string projectId, string itemId);
        Task<ApiResponse<dynamic>> GetItemVersionsAsyncWithHttpInfo(string projectId, string itemId);
    }

    public interface IDerivativesApi
    {
        Task<ApiResponse<dynamic>> GetManifestAsyncWithHttpInfo(string urn);
    }

    /// <summary>What the clients share: their configuration (the access token) and the request to the cloud.</summary>
    public abstract class CloudApi
    {
        /// <param name="basePath">The cloud's address, whose place this machine takes.</param>
        protected CloudApi(string basePath) { Configuration = new Configuration(); }

        public Configuration Configuration { get; set; }

        protected async Task<ApiResponse<dynamic>> GetAsync(string path)
        {
            if (string.IsNullOrEmpty(Configuration.AccessToken)) throw new InvalidOperationException("No access token: sign in first.");
            string server = (Environment.GetEnvironmentVariable("CLOUD_API_URL") ?? "http://localhost:8760").TrimEnd('/');
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Get, server + path))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Configuration.AccessToken);
                HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                return new ApiResponse<dynamic>(new DynamicJsonResponse(JObject.Parse(body)));
            }
        }

        protected static string Segment(string id) { return Uri.EscapeDataString(id); }
    }

    public class HubsApi : CloudApi, IHubsApi
    {
        public HubsApi(string basePath) : base(basePath) { }
    }

    public class ProjectsApi : CloudApi, IProjectsApi
    {
        public ProjectsApi(string basePath) : base(basePath) { }
    }

    public class FoldersApi : CloudApi, IFoldersApi
    {
        public FoldersApi(string basePath) : base(basePath) { }
    }

    public class VersionsApi : CloudApi, IVersionsApi
    {
        public VersionsApi(string basePath) : base(basePath) { }
    }

    public class ItemsApi : CloudApi, IItemsApi
    {
        public ItemsApi(string basePath) : base(basePath) { }

        public Task<ApiResponse<dynamic>> GetItemAsyncWithHttpInfo(string projectId, string itemId)
        {
            return GetAsync("/data/v1/projects/" + Segment(projectId) + "/items/" + Segment(itemId));
        }

        public Task<ApiResponse<dynamic>> GetItemVersionsAsyncWithHttpInfo(string projectId, string itemId)
        {
            return GetAsync("/data/v1/projects/" + Segment(projectId) + "/items/" + Segment(itemId) + "/versions");
        }
    }

    public class DerivativesApi : CloudApi, IDerivativesApi
    {
        public DerivativesApi(string basePath) : base(basePath) { }

        public Task<ApiResponse<dynamic>> GetManifestAsyncWithHttpInfo(string urn)
        {
            return GetAsync("/modelderivative/v2/designdata/" + Segment(urn) + "/manifest");
        }
    }
}
