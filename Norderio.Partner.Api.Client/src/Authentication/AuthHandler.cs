using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Norderio.Partner.Api.Client.Authentication;

/// <summary>
/// This delegating handler intercepts outgoing HTTP requests, asks the token manager from the container for a token and, if one is available, lets the authentication handler apply it to the request.
/// </summary>
internal class AuthHandler : DelegatingHandler
{
    public AuthHandler(IServiceProvider serviceProvider)
    {
        ServiceProvider = serviceProvider;
    }

    private IServiceProvider ServiceProvider { get; }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // The token manager is resolved on every request, so a newly stored token is picked up by
        // the next call.
        var tokenManager = ServiceProvider.GetRequiredService<ITokenManager>();
        // Without a token, the request is still sent, just without credentials, rather than
        // failing here.
        if (tokenManager.TryGetToken(out var token))
        {
            var authHandler = ServiceProvider.GetRequiredService<IAuthenticationHandler>();
            authHandler.ApplyCredentials(request, token);
        }

        return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
    }
}
