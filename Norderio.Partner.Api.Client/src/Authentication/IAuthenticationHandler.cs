/*
 * Contract for fetching an authentication token asynchronously and applying that token's
 * credentials to an outgoing HTTP request.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Norderio.Partner.Api.Client.Authentication;

public interface IAuthenticationHandler
{
    public void ApplyCredentials(HttpRequestMessage request, TokenResponse tokenResponse);
    public Task<TokenResponse> GetAuthTokenAsync(CancellationToken cancellationToken);
}
