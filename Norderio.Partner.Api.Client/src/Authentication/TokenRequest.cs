namespace Norderio.Partner.Api.Client.Authentication;

/// <summary>
/// Represents an OAuth 2.0 token request for Norderio Prism API.
/// </summary>
internal sealed record TokenRequest
{
    /// <summary>
    /// Creates a token request for authorization code grant (Initial token acquisition).
    /// </summary>
    /// <param name="authCode">The authorization code from the browser flow.</param>
    /// <param name="redirectUri">The redirect URI used in the authorization request.</param>
    /// <param name="codeVerifier">The PKCE code verifier.</param>
    /// <param name="clientId">OAuth 2.0 client ID obtained from Norderio.</param>
    public static TokenRequest CreateTokenRequest(string authCode, string redirectUri, string codeVerifier, string clientId) => new()
    {
        GrantType = "authorization_code",
        Code = authCode,
        RedirectUri = redirectUri,
        CodeVerifier = codeVerifier,
        ClientId = clientId
    };

    /// <summary>
    /// Creates a token request for refresh token grant (Token renewal).
    /// </summary>
    /// <param name="clientId">OAuth 2.0 client ID obtained from Norderio.</param>
    /// <param name="refreshToken">The refresh token from the original authentication.</param>
    public static TokenRequest CreateRefreshRequest(string clientId, string refreshToken) => new()
    {
        GrantType = "refresh_token",
        ClientId = clientId,
        RefreshToken = refreshToken
    };

    /// <summary>
    /// Gets the grant type.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("grant_type")]
    public string GrantType { get; init; }

    /// <summary>
    /// Gets the authorization code obtained from the browser flow.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("code")]
    public string? Code { get; init; }

    /// <summary>
    /// Gets the redirect URI (must match the one used in authorization request).
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("redirect_uri")]
    public string? RedirectUri { get; init; }

    /// <summary>
    /// Gets the PKCE code verifier.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("code_verifier")]
    public string? CodeVerifier { get; init; }

    /// <summary>
    /// Gets the OAuth 2.0 client ID obtained from Norderio.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("client_id")]
    public string ClientId { get; init; }

    /// <summary>
    /// Gets the refresh token from a previous authentication.
    /// </summary>
    /// <remarks>
    /// Used for token refresh.
    /// </remarks>
    [System.Text.Json.Serialization.JsonPropertyName("refresh_token")]
    public string? RefreshToken { get; init; }
}
