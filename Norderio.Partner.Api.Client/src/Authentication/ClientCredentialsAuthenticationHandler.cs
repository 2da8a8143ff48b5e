/*
 * Supplies bearer tokens for outgoing requests through the OAuth client-credentials flow.
 * GetAuthTokenAsync lets one caller at a time through a single-permit semaphore. That caller
 * returns the token the token manager already holds, or else fetches a new one with the partner
 * and client values and stores it in the manager before returning it. ApplyCredentials then writes
 * the token into the request's Authorization header.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Norderio.Partner.Api.Client.Authentication;

public class ClientCredentialsAuthenticationHandler(
    ITokenManager tokenManager,
    OAuthClient oauthClient,
    string partnerId,
    string clientId,
    string clientSecret) : IAuthenticationHandler
{
    private ITokenManager TokenManager { get; } = tokenManager ?? throw new ArgumentNullException(nameof(tokenManager));
    private OAuthClient OauthClient { get; } = oauthClient ?? throw new ArgumentNullException(nameof(oauthClient));
    private string PartnerId { get; } = partnerId ?? throw new ArgumentNullException(nameof(partnerId));
    private string ClientId { get; } = clientId ?? throw new ArgumentNullException(nameof(clientId));
    private string ClientSecret { get; } = clientSecret ?? throw new ArgumentNullException(nameof(clientSecret));

    /// <summary>
    /// One permit means concurrent callers queue here, and later ones find the freshly stored token
    /// instead of each requesting a new one.
    /// </summary>
    private SemaphoreSlim RefreshLock { get; } = new SemaphoreSlim(1, 1);
    
    public async Task<TokenResponse> GetAuthTokenAsync(CancellationToken cancellationToken)
    {
        // This sits outside the try, so if the wait is cancelled the finally is skipped and no
        // permit that was never taken gets released.
        await RefreshLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            if (TokenManager.TryGetToken(out var token))
            {
                return token;
            }

            var newToken = await OauthClient.GetClientCredentialsAsync(PartnerId, ClientId, ClientSecret, cancellationToken).ConfigureAwait(false);
            // The token is stored while the lock is still held, so the next waiter's TryGetToken
            // already sees it.
            TokenManager.AuthenticationSuccess(newToken);

            return newToken;
        }
        finally
        {
            // Releasing in finally keeps a failed or cancelled fetch from blocking every later
            // caller.
            RefreshLock.Release();
        }
    }

    public void ApplyCredentials(HttpRequestMessage request, TokenResponse tokenResponse)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        if (tokenResponse == null)
        {
            throw new ArgumentNullException(nameof(tokenResponse));
        }

        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", tokenResponse.AccessToken);
    }
}
