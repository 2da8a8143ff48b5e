/*
 * Gets an access token for the agency domain and attaches it to outgoing requests.
 * GetAuthTokenAsync lets one caller at a time through a one-permit semaphore. It tries the token
 * manager's cached token first, then a refresh with the last stored refresh token, then
 * GetUniversalAuthTokenAsync with the redirect URI and success HTML. The new response's refresh
 * token is kept in memory and the response goes to the token manager. ApplyCredentials then writes
 * the access token into the request's Cookie header.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;
using Microsoft.Extensions.Primitives;

namespace Norderio.Partner.Api.Client.Authentication;

public class UniversalAuthAuthenticationHandler : IAgencyAuthenticationHandler
{
    /// <summary>
    /// Refresh token from the last obtained response. While it is null, the refresh attempt is
    /// skipped.
    /// </summary>
    private string? _CachedRefreshToken;
    public ITokenManager TokenManager { get; }
    private OAuthClient OauthClient { get; }
    /// <summary>
    /// Must be set before GetAuthTokenAsync, which throws InvalidOperationException while it is
    /// null.
    /// </summary>
    public string? AgencyDomain { get; set; }

    private readonly SemaphoreSlim RefreshLock = new(1, 1);
    public string ClientId { get; }
    public Uri RedirectUri { get; }
    public string LoginSuccessHtml { get; }
    private Microsoft.Extensions.Logging.ILogger<UniversalAuthAuthenticationHandler> Logger { get; }

    public UniversalAuthAuthenticationHandler(
        ITokenManager tokenManager,
        OAuthClient oauthClient,
        string clientId,
        Uri redirectUri,
        string loginSuccessHtml,
        Microsoft.Extensions.Logging.ILogger<UniversalAuthAuthenticationHandler> logger)
    {
        TokenManager = tokenManager ?? throw new ArgumentNullException(nameof(tokenManager));
        OauthClient = oauthClient ?? throw new ArgumentNullException(nameof(oauthClient));
        ClientId = clientId ?? throw new ArgumentNullException(nameof(clientId));
        RedirectUri = redirectUri ?? throw new ArgumentNullException(nameof(redirectUri));
        LoginSuccessHtml = loginSuccessHtml ?? throw new ArgumentNullException(nameof(loginSuccessHtml));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public async Task<TokenResponse> GetAuthTokenAsync(CancellationToken cancellationToken)
    {
        // The wait is outside the try, so a cancelled wait never releases a permit it did not
        // take.
        await RefreshLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        Log.RefreshLockAcquired(Logger);
        try
        {
            if (AgencyDomain is not { } agencyDomain)
                throw new InvalidOperationException("No valid agency domain.");

            if (TokenManager.TryGetToken(out TokenResponse? cached))
            {
                Log.UsingCachedTokenResponse(Logger);
                return cached;
            }

            var tokenResponse = _CachedRefreshToken is null
                ? null
                : await OauthClient
                    .TryRefreshUniversalAuthTokenAsync(
                        this.AgencyDomain,
                        this.ClientId,
                        _CachedRefreshToken,
                        cancellationToken)
                    .ConfigureAwait(false);

            // Runs when there was no stored refresh token or the refresh call returned null.
            tokenResponse ??= await OauthClient
                .GetUniversalAuthTokenAsync(
                    agencyDomain,
                    ClientId,
                    RedirectUri,
                    LoginSuccessHtml,
                    cancellationToken)
                .ConfigureAwait(false);

            // Whatever refresh token the new response carries replaces the old one for the next
            // call.
            _CachedRefreshToken = tokenResponse.RefreshToken;
            Log.TokenRefreshed(Logger);
            TokenManager.AuthenticationSuccess(tokenResponse);
            return tokenResponse;
        }
        finally
        {
            // Released in finally, so an exception or cancellation during refresh or login does
            // not block later callers.
            RefreshLock.Release();
        }
    }

    public void ApplyCredentials(HttpRequestMessage request, TokenResponse tokenResponse)
    {
        if (request is null) throw new ArgumentNullException(nameof(request));
        if (tokenResponse is null) throw new ArgumentNullException(nameof(tokenResponse));

        const string CookieHeaderName = "Cookie";
        // CookieHeaderValue formats as name=value, giving "Cookie=<access token>" as the header
        // value.
        var cookieHeader = new CookieHeaderValue(new StringSegment(CookieHeaderName), new StringSegment(tokenResponse.AccessToken)).ToString();

        // Removing first makes repeated calls on one request replace the cookie instead of adding
        // a second value.
        request.Headers.Remove(CookieHeaderName);
        request.Headers.Add(CookieHeaderName, cookieHeader);
    }
}
