/*
 * Message handler that runs before each outgoing request. It renews the access token if needed and
 * sets it as the Bearer Authorization header, replacing any such header already present.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Threading;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    public class ForgeClientDelegatingHandler : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Authenticator.EnsureValidToken();

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Authenticator.GetToken());
            HttpResponseMessage response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            return response;
        }
    }
}
