/*
 * Keeps the latest token response in memory. A token counts as held only when the response and its
 * access token are non-null and the access token is non-empty; HasToken, TryGetToken and
 * SetHeaders all apply this test. AuthenticationSuccess replaces the stored response and
 * AuthenticationFailure clears it. SetHeaders sends the access token as an access_token cookie
 * rather than in the Authorization header.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using Microsoft.Extensions.Primitives;
using Microsoft.Net.Http.Headers;

namespace Norderio.Partner.Api.Client.Authentication;

public class InMemoryTokenManager : ITokenManager
{
    /// <summary>
    /// This is null until AuthenticationSuccess runs. Nothing here checks expiry, so a stored token
    /// keeps being returned until it is replaced or cleared.
    /// </summary>
    private TokenResponse TokenResponse { get; set; }

    public bool HasToken
    {
        get { return TryGetAccessToken(out _); }
    }

    /// <summary>
    /// Cleans up authentication state as this handler
    /// no longer has the values.
    /// </summary>
    public void AuthenticationFailure()
    {
        TokenResponse = null;
    }

    public void AuthenticationSuccess(TokenResponse tokenResponse)
    {
        TokenResponse = tokenResponse;
    }

    /// <summary>
    /// Sets the access token cookie on the request
    /// when a token is held.
    /// </summary>
    public void SetHeaders(HttpRequestMessage request)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }
        else if (TryGetAccessToken(out var accessToken))
        {
            // For example, an access token abc becomes the cookie string access_token=abc.
            string cookieValue = new CookieHeaderValue(new StringSegment("access_token"), new StringSegment(accessToken)).ToString();
            request.Headers.Add("Cookie", cookieValue);
        }
    }

    public bool TryGetToken([NotNullWhen(true)] out TokenResponse tokenResponse)
    {
        // An empty access token is treated as no token, so ClientCredentialsAuthenticationHandler
        // fetches a new one.
        if (TokenResponse is { } currentTokenResponse
            && currentTokenResponse.AccessToken is { } accessToken
            && accessToken.Length > 0)
        {
            tokenResponse = currentTokenResponse;
            return true;
        }
        else
        {
            tokenResponse = null;
            return false;
        }
    }

    private bool TryGetAccessToken([NotNullWhen(true)] out string accessToken)
    {
        if (TokenResponse is { } currentTokenResponse
            && currentTokenResponse.AccessToken is { } value
            && value.Length > 0)
        {
            accessToken = value;
            return true;
        }
        else
        {
            accessToken = null;
            return false;
        }
    }
}
