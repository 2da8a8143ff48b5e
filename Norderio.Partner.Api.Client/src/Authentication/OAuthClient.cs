using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using Norderio.Partner.Api.Client.Authentication.Models;
using Norderio.Partner.Api.Client.Shared;
using Microsoft.Extensions.Logging;

namespace Norderio.Partner.Api.Client.Authentication;

/// <summary>
/// Helper class to perform various functions related to authenticating with our Partner API.
/// </summary>
public class OAuthClient
{
    /// <summary>
    /// Creates a new instance of the <see cref="OAuthClient"/> class.
    /// </summary>
    /// <param name="client">An instance of <see cref="HttpClient"/>.</param>
    /// <param name="options">An instance of <see cref="PartnerApiClientOptions"/>.</param>
    /// <param name="logger">An instance of <see cref="ILogger"/>.</param>
    public OAuthClient(
        HttpClient client,
        PartnerApiClientOptions options,
        ILogger<OAuthClient> logger)
    {
        Client = client ?? throw new ArgumentNullException(nameof(client));
        Options = options ?? throw new ArgumentNullException(nameof(options));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    private HttpClient Client { get; }
    private PartnerApiClientOptions Options { get; }
    private ILogger<OAuthClient> Logger { get; }

    // NOTE: we cache the request for the OAuth configuration.
    // We're not going to be worried about thread safety here
    // because it's not worth the overhead. We can still
    // function if multiple threads make a request for the
    // OAuth configuration at the same time.
    private OAuthConfiguration? OAuthConfigurationCached { get; set; } = null;
    private string? OAuthConfigurationCachedDomain { get; set; } = null;
    /// <summary>
    /// Shared across every instance and keyed by callback host and port, so only one sign-in at a
    /// time can own a given local listener address.
    /// </summary>
    private static readonly NamedLock CallbackLocks = new();

    /// <summary>
    /// Attempts to get an OAuth 2.0 access token (JWT) using the client credentials grant type.
    /// </summary>
    /// <param name="partnerId">The UUID of the partner.</param>
    /// <param name="clientId">The client ID of the client.</param>
    /// <param name="clientSecret">The client secret of the client.</param>
    /// <param name="cancellationToken">An optional cancellation token.</param>
    /// <returns>A task that will return <see cref="TokenResponse"/> when it completes.</returns>
    /// <exception cref="HttpRequestException">Thrown when the server returns an error.</exception>
    /// <exception cref="ArgumentNullException">Thrown when one or more arguments are null/invalid.</exception>
    public async Task<TokenResponse> GetClientCredentialsAsync(
        string partnerId,
        string clientId,
        string clientSecret,
        CancellationToken cancellationToken = default)
    {
        var request = new ClientCredentials(partnerId, clientId, clientSecret);

        using var formContent = AsFormUrlEncodedContent(request);
        var response = await Client
            .PostAsync(new Uri("v1/oauth/token", UriKind.Relative), formContent, cancellationToken)
            .ConfigureAwait(false);

        response.EnsureSuccessStatusCode();

        var tokenResponse = await response
            .Content
            .ReadFromJsonAsync<TokenResponse>(cancellationToken)
            .ConfigureAwait(false);

        // A success status with a null JSON body is treated as an error rather than returned.
        return tokenResponse ?? throw new InvalidOperationException("Token response is null.");
    }

    /// <summary>
    /// Retrieves an OAuth access token for the specified agency domain and client credentials.
    /// </summary>
    /// <param name="agencyDomain">The domain of the agency requesting the token. Cannot be null or empty.</param>
    /// <param name="clientId">The client ID associated with the OAuth client. Cannot be null or empty.</param>
    /// <param name="redirectUri">The URI the OAuth server redirects to after signing in. Cannot be null.</param>
    /// <param name="loginSuccessHtml">The HTML content to display after a successful login and authorization. Cannot be null.</param>
    /// <param name="cancellationToken">An optional <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
    /// <returns>
    /// A task that represents the asynchronous operation. The task result contains a <see cref="TokenResponse"/>
    /// with the OAuth access token and related information.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// Thrown if <paramref name="agencyDomain"/>, <paramref name="clientId"/>, <paramref name="redirectUri"/>, or <paramref name="loginSuccessHtml"/> is null.
    /// </exception>
    /// <exception cref="AuthenticationException">
    /// Thrown if authentication with the OAuth provider fails.
    /// </exception>
    public async Task<TokenResponse> GetUniversalAuthTokenAsync(
        string agencyDomain,
        string clientId,
        Uri redirectUri,
        string loginSuccessHtml,
        CancellationToken cancellationToken = default)
    {
        if (agencyDomain is null) throw new ArgumentNullException(nameof(agencyDomain));
        if (clientId is null) throw new ArgumentNullException(nameof(clientId));
        if (redirectUri is null) throw new ArgumentNullException(nameof(redirectUri));
        if (loginSuccessHtml is null) throw new ArgumentNullException(nameof(loginSuccessHtml));

        var oauthConfiguration = await GetOAuthConfigurationAsync(agencyDomain, cancellationToken).ConfigureAwait(false);
        // Null here stands for any lookup failure, not only an unknown agency.
        if (oauthConfiguration is null)
        {
            throw new AuthenticationException($"Could not find OAuth configuration for agency {agencyDomain}.");
        }

        Log.OAuthConfigurationFound(Logger, agencyDomain, oauthConfiguration.AuthorizationEndpoint, oauthConfiguration.TokenEndpoint);

        var tokenResponse = await GetUniversalAuthTokenAsync(
            oauthConfiguration,
            agencyDomain,
            clientId,
            redirectUri,
            loginSuccessHtml,
            cancellationToken).ConfigureAwait(false);

        return tokenResponse;
    }

    /// <summary>
    /// Asynchronously gets the OAuth configuration for an agency.
    /// </summary>
    /// <param name="agencyDomain">The domain of the agency to get the OAuth configuration for.</param>
    /// <param name="cancellationToken">An optional cancellation token.</param>
    /// <returns>An instance of <see cref="OAuthConfiguration"/> or <c>null</c> if an error occurred.</returns>
    public async Task<OAuthConfiguration?> GetOAuthConfigurationAsync(
        string agencyDomain,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The cached value is per instance and is only reused for the agencyDomain it was
            // fetched for. Concurrent first calls may each fetch it, and the last
            // write wins.
            var cachedDomain = OAuthConfigurationCachedDomain;
            var cfg = OAuthConfigurationCached;
            if (cfg is null || cachedDomain != agencyDomain)
            {
                var response = await GetOAuthConfigurationEndpointAsync(agencyDomain).ConfigureAwait(false);

                var httpClient = Client;
                var oauthConfig = await httpClient.GetFromJsonAsync<OAuthConfiguration>(response, cancellationToken)
                    .ConfigureAwait(false);
                OAuthConfigurationCached = null;
                OAuthConfigurationCachedDomain = agencyDomain;
                OAuthConfigurationCached = cfg = oauthConfig;
            }

            return cfg;
        }
        catch (Exception ex)
        {
            // Every failure, including network, parse and discovery errors, is logged and turned
            // into null. Callers treat null as "no configuration".
            Logger.LogError(ex.Message);
        }

        return null;
    }

    /// <summary>
    /// Asynchronously gets the root URI for an <see cref="Agency"/>.
    /// </summary>
    /// <param name="agencyDomain">The domain of the agency.</param>
    /// <param name="cancellationToken">An optional cancellation token.</param>
    /// <returns>An instance of the root URI for the <see cref="Agency"/>.</returns>
    private async Task<Uri> GetAgencyRootUriAsync(string agencyDomain, CancellationToken cancellationToken = default)
    {
        var httpClient = Client;
        var subjectLinks = await httpClient
            .GetFromJsonAsync<SubjectLinks>(
                $"{BuildAgencyRootPath(agencyDomain)}?{string.Join('&', BuildAgencyQuery(agencyDomain))}",
                cancellationToken)
            .ConfigureAwait(false);

        var links = subjectLinks?.Links;
        // Only a response with exactly one link is used. Zero or several links fall through to the
        // exception below.
        var authorizationApiDiscoveryDocument = links is { Count: 1 } ? links[0] : null;

        var metadataUri = authorizationApiDiscoveryDocument?.Href;
        if (authorizationApiDiscoveryDocument is not null && metadataUri is not null)
        {
            var deviceEndpoint =
                metadataUri.AbsoluteUri.Replace(
                    ".well-known/oauth-authorization-server",
                    string.Empty,
                    StringComparison.InvariantCulture);

            // deviceEndpoint is absolute, so resolving it against metadataUri just yields that
            // string as a Uri.
            var root = new Uri(metadataUri, deviceEndpoint);

            return root;
        }

        throw new InvalidOperationException($"Server returned an error while getting the root URI for {agencyDomain}");
    }

    /// <summary>
    /// Asynchronously gets the OAuth configuration endpoint for an <see cref="Agency"/>.
    /// </summary>
    /// <param name="agencyDomain">The domain of the agency to get the OAuth configuration endpoint for.</param>
    /// <param name="cancellationToken">An optional cancellation token.</param>
    /// <returns>The endpoint for the OAuth configuration.</returns>
    /// <exception cref="InvalidOperationException">Thrown when the server returns an error.</exception>
    public async Task<Uri> GetOAuthConfigurationEndpointAsync(
        string agencyDomain,
        CancellationToken cancellationToken = default)
    {
        var rootUri = await GetAgencyRootUriAsync(agencyDomain).ConfigureAwait(false);

        return new Uri(rootUri, ".well-known/openid-configuration");
    }

    /// <summary>
    /// Attempts to refresh a Universal Auth access token using a provided refresh token.
    /// </summary>
    /// <param name="agencyDomain">The domain of the agency for which the token refresh is being requested.</param>
    /// <param name="clientId">The client ID associated with the application requesting the token refresh.</param>
    /// <param name="refreshToken">The refresh token previously issued by the Universal Auth server.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
    /// <returns>
    /// A task that represents the asynchronous operation. The task result contains a <see cref="TokenResponse"/> with the refreshed access token, or <c>null</c> if the configuration is unavailable or the refresh fails.
    /// </returns>
    public virtual async Task<TokenResponse?> TryRefreshUniversalAuthTokenAsync(
        string agencyDomain,
        string clientId,
        string refreshToken,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(agencyDomain, nameof(agencyDomain));
        ArgumentNullException.ThrowIfNull(refreshToken, nameof(refreshToken));

        var configuration = await GetOAuthConfigurationAsync(agencyDomain, cancellationToken).ConfigureAwait(false);
        var tokenEndpoint = configuration?.TokenEndpoint;
        // A missing configuration or token endpoint yields null rather than an exception, as the
        // method name promises.
        if (configuration is null || tokenEndpoint is null)
            return null;

        var tokenResponse = await TryRefreshUniversalAuthTokenAsync(
            tokenEndpoint,
            clientId,
            refreshToken,
            cancellationToken).ConfigureAwait(false);

        return tokenResponse;
    }

    private async Task<TokenResponse?> GetUniversalAuthTokenAsync(
        OAuthConfiguration oauthConfiguration,
        string agencyDomain,
        string clientId,
        Uri redirectUri,
        string loginSuccessHtml,
        CancellationToken cancellationToken = default)
    {
        if (agencyDomain is null) throw new ArgumentNullException(nameof(agencyDomain));
        if (clientId is null) throw new ArgumentNullException(nameof(clientId));
        if (redirectUri is null) throw new ArgumentNullException(nameof(redirectUri));
        if (loginSuccessHtml is null) throw new ArgumentNullException(nameof(loginSuccessHtml));

        // Only an absolute http(s) URL may reach Process.Start below. With UseShellExecute, any
        // other scheme would be handed to whatever handler the OS has for it.
        if (oauthConfiguration.AuthorizationEndpoint is not { IsAbsoluteUri: true, Scheme: "https" or "http" })
            throw new AuthenticationException("The authorization endpoint is not an HTTP(S) URL.");

        // 32 random bytes encode to 43 base64url characters (44 base64 characters minus one '='
        // pad).
        const int generatedStringLength = 32;

        // NOTE: The state will be used to verify that the incoming callback is legit
        //       and not from a malicious source.
        // more info: http://auth0.com/docs/protocols/oauth2/oauth-state
        var state = GenerateRandomString(generatedStringLength);

        // NOTE: pkce stuff: http://tools.ietf.org/html/draft-ietf-oauth-v2-31
        var codeVerifier = GenerateRandomString(generatedStringLength);
        // S256 challenge is base64url(SHA-256(verifier)). The verifier is already base64url, so
        // reading it as ASCII loses nothing.
        var codeChallenge = ToBase64UrlString(ComputeSha256Bytes(codeVerifier));

        string? code;

        // NOTE: A named lock is used to prevent an infinite loop. This is in the event that the OAuth server
        //       sends a request back with some error, but mucks up the state, causing the lock to never
        //       get released.
        using (var lockReleaser =
               await CallbackLocks
                   .AcquireLockAsync($"{redirectUri.Host}:{redirectUri.Port}", cancellationToken)
                   .ConfigureAwait(false))
        {
            var baseUri = redirectUri.AbsoluteUri.TrimEnd('/');
            var oAuthRedirectUri = $"{baseUri}/";

            // NOTE: We use a new instance of the HttpListener each time because it has to do
            //       a bunch of COM stuff we can't dispose of properly, and thus loses its
            //       configuration for the prefixes.
            //
            //       We want to use a new HttpListener because we don't want potentially old
            //       response threads for the HTTP listener to still be waiting for a callback
            //       that will never come (this happens if the user closes the browser window
            //       or if the session times out).
            using (var httpListener = new HttpListener())
            {
                // Registering a prefix already held by another listener makes Start throw.
                httpListener.Prefixes.Add(oAuthRedirectUri);

                var queryStringParameters = BuildAuthorizationQuery(
                    state,
                    codeChallenge,
                    agencyDomain,
                    clientId,
                    redirectUri);

                var url =
                    $"{oauthConfiguration.AuthorizationEndpoint}" +
                    // NOTE: we need to send the query string params in a specific order, unfortunately.
                    $"?{string.Join('&', queryStringParameters)}";

                // The listener is started and the wait begun before the browser opens, so a fast
                // redirect cannot arrive with nothing listening.
                httpListener.Start();

                var callbackTask = WaitForAuthCallback(httpListener, loginSuccessHtml, cancellationToken);

                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });

                Log.AuthorizationEndpointRedirected(Logger, oauthConfiguration.AuthorizationEndpoint);

                // If cancelled, the listener is stopped and this await throws instead of returning
                // a context.
                var context = await callbackTask.ConfigureAwait(false);

                Log.AuthorizationEndpointReceivedCallback(Logger, context.Request.Url);

                // A server error is checked first, because error callbacks may carry no code.
                var error = context.Request.QueryString.Get("error");
                if (error is not null)
                {
                    Log.AuthorizationEndpointErrorReturned(Logger, error);

                    throw new AuthenticationException($"OAuth authentication failed: {error}");
                }

                code = context.Request.QueryString.Get("code");
                var orgReceivedState = context.Request.QueryString.Get("state");
                if (code is null || orgReceivedState is null)
                {
                    Log.AuthorizationEndpointNoCodeOrState(Logger);

                    throw new AuthenticationException("Failed to get an OAuth code/state from the browser after signing in.");
                }

                // A callback whose state differs from the one generated for this attempt is
                // rejected, even when it carries a code.
                if (orgReceivedState != state)
                {
                    Log.AuthorizationEndpointNoCodeOrState(Logger);

                    throw new AuthenticationException("Original OAuth request state is invalid.");
                }
            }
        }

        // Runs after the lock and listener are released, so a slow token endpoint does not block
        // other sign-ins.
        var tokenResponse = await ExchangeToken(
                code,
                codeVerifier,
                oauthConfiguration.TokenEndpoint,
                clientId,
                redirectUri,
                cancellationToken)
            .ConfigureAwait(false);

        // ExchangeToken returns null on a non-success status, after logging the body.
        if (tokenResponse is null)
            throw new AuthenticationException("Token response is null.");

        if (string.IsNullOrWhiteSpace(tokenResponse.AccessToken))
        {
            Log.AuthorizationEndpointNoAccessToken(Logger);

            throw new AuthenticationException("Server did not return an access token.");
        }

        return tokenResponse;
    }

    private async Task<TokenResponse?> ExchangeToken(
        string authCode,
        string codeVerifier,
        Uri tokenEndpoint,
        string clientId,
        Uri redirectUri,
        CancellationToken cancellationToken = default)
    {
        // redirect_uri must match the value sent to the authorization endpoint, so both use
        // redirectUri.OriginalString.
        var request = TokenRequest.CreateTokenRequest(authCode, redirectUri.OriginalString, codeVerifier, clientId);

        using var formContent = AsFormUrlEncodedContent(request);

        var response = await Client
            .PostAsync(tokenEndpoint, formContent, cancellationToken).ConfigureAwait(false);

        if (!response.IsSuccessStatusCode)
        {
            var errorContent = await response
                .Content
                .ReadAsStringAsync(cancellationToken)
                .ConfigureAwait(false);

            Log.AuthorizationEndpointFailedToExchangeToken(Logger, response.StatusCode, errorContent);

            return null;
        }

        Log.TokenExchangeSuccessful(Logger);

        var tokenResponse = await response
            .Content
            .ReadFromJsonAsync<TokenResponse>(cancellationToken)
            .ConfigureAwait(false);

        return tokenResponse;
    }

    private async Task<TokenResponse?> TryRefreshUniversalAuthTokenAsync(
        Uri tokenEndpoint,
        string clientId,
        string refreshToken,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(tokenEndpoint, nameof(tokenEndpoint));
        ArgumentNullException.ThrowIfNull(clientId, nameof(clientId));
        ArgumentNullException.ThrowIfNull(refreshToken, nameof(refreshToken));

        var request = TokenRequest.CreateRefreshRequest(clientId, refreshToken);

        using var formContent = AsFormUrlEncodedContent(request);

        var response = await Client
            .PostAsync(tokenEndpoint, formContent, cancellationToken).ConfigureAwait(false);

        // Any non-success status yields null, and the error body is not read.
        if (!response.IsSuccessStatusCode)
            return null;

        var tokenResponse = await response
            .Content
            .ReadFromJsonAsync<TokenResponse>(cancellationToken)
            .ConfigureAwait(false);

        return tokenResponse;
    }

    /// <summary>
    /// Form fields come from public instance properties of T, the static type and not the runtime
    /// type. Only properties with a non-empty JsonPropertyName are sent, under that name.
    /// </summary>
    private static FormUrlEncodedContent AsFormUrlEncodedContent<T>(T value)
    {
        var properties = typeof(T).GetProperties(
            BindingFlags.Instance
            | BindingFlags.Public
            | BindingFlags.FlattenHierarchy);

        IEnumerable<KeyValuePair<string, string>> KeyValue()
        {
            foreach (var prop in properties)
            {
                var nameAttr = prop.GetCustomAttribute<JsonPropertyNameAttribute>();
                if (nameAttr?.Name is not null and { Length: > 0 })
                {
                    var propValue = prop.GetValue(value)?.ToString();
                    // Null values are left out entirely rather than sent as empty fields.
                    if (propValue is not null)
                    {
                        yield return new KeyValuePair<string, string>(nameAttr.Name, propValue);
                    }
                }
            }
        }

        return new FormUrlEncodedContent(KeyValue());
    }

    internal static string GenerateRandomString(int length)
    {
        return ToBase64UrlString(RandomNumberGenerator.GetBytes(length));
    }

    /// <summary>
    /// Base64url without padding: '+' becomes '-', '/' becomes '_', and '=' is removed, so the
    /// result can be placed in a query string unescaped.
    /// </summary>
    internal static string ToBase64UrlString(byte[] buffer)
    {
        return Convert.ToBase64String(buffer)
            .Replace("+", "-", StringComparison.Ordinal)
            .Replace("/", "_", StringComparison.Ordinal)
            .Replace("=", "", StringComparison.Ordinal);
    }

    internal static byte[] ComputeSha256Bytes(string inputString)
    {
        return SHA256.HashData(System.Text.Encoding.ASCII.GetBytes(inputString));
    }

    static async Task<HttpListenerContext> WaitForAuthCallback(HttpListener httpListener,
        string loginSuccessHtml,
        CancellationToken cancellationToken)
    {
        HttpListenerContext context;
        var contentAsyncResult = default(IAsyncResult?);
        var httpListenerTask = Task.Factory.FromAsync(
            (callback, state) => contentAsyncResult = httpListener.BeginGetContext(callback, state),
            result => httpListener.EndGetContext(result),
            httpListener);

        // Stopping the listener makes EndGetContext fail, which ends the pending await on
        // cancellation. contentAsyncResult being non-null marks that a wait is in progress.
        cancellationToken.Register(() =>
        {
            if (contentAsyncResult is not null)
            {
                if (httpListener.IsListening)
                {
                    httpListener.Stop();

                    contentAsyncResult = null;
                }
            }
        });

        context = await httpListenerTask.ConfigureAwait(false);

        // The success page is only written for a callback that arrived without cancellation.
        if (!cancellationToken.IsCancellationRequested)
        {
            await DisplayBrowserSuccess(context.Response, loginSuccessHtml, cancellationToken)
                .ConfigureAwait(false);
        }

        // Clears the marker so a later cancellation does not stop the listener.
        contentAsyncResult = null;

        return context;
    }

    static async Task DisplayBrowserSuccess(
        HttpListenerResponse response,
        string loginSuccessHtml,
        CancellationToken token)
    {
        // The length is the UTF-8 byte count, not the character count. For example, "é" is 1
        // character but 2 bytes.
        response.ContentLength64 = System.Text.Encoding.UTF8.GetBytes(loginSuccessHtml).Length;

        Stream? output = response.OutputStream;
        try
        {
            await output.WriteAsync(System.Text.Encoding.UTF8.GetBytes(loginSuccessHtml), token)
                .ConfigureAwait(false);

            await output.FlushAsync(token).ConfigureAwait(false);
        }
        finally
        {
            // Disposing the output stream completes the response, so the browser stops waiting.
            if (output is not null)
                await output.DisposeAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Order matters to the server. Only redirect_uri is escaped. state and code_challenge are
    /// base64url, so they need no escaping.
    /// </summary>
    internal static IEnumerable<string> BuildAuthorizationQuery(
        string state,
        string codeChallenge,
        string agencyDomain,
        string clientId,
        Uri redirectUri)
    {
        yield return $"client_id={clientId}";
        yield return $"organization={agencyDomain}";
        yield return $"response_type=code";
        yield return $"scope=openid profile email offline_access";
        yield return $"state=" + state;
        yield return $"code_challenge={codeChallenge}";
        yield return $"code_challenge_method=S256";
        yield return $"redirect_uri={Uri.EscapeDataString(redirectUri.OriginalString)}";
    }

    /// <summary>
    /// Gets the Norderio API discovery URL for an <see cref="Agency"/>.
    /// </summary>
    /// <param name="agencyDomain">The domain of the agency.</param>
    /// <returns>Discovery URL for the agency.</returns>
    internal static string BuildAgencyRootPath(string agencyDomain) =>
        $"norderio.api-logins.{agencyDomain}.com/api/claim/basic";

    /// <summary>
    /// Joined with '&amp;' by the caller, e.g. resource=acme&amp;rel=issuer. agencyDomain is not
    /// escaped.
    /// </summary>
    internal static IEnumerable<string> BuildAgencyQuery(string agencyDomain)
    {
        yield return "resource=" + agencyDomain;
        yield return "rel=issuer";
    }
}
