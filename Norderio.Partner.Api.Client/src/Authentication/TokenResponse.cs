using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Authentication;

/// <summary>
/// Represents an OAuth 2.0 token response from the Norderio token endpoints.
/// </summary>
/// <param name="AccessToken">The access token sent with each API request.</param>
/// <param name="RefreshToken">The refresh token used for token renewal, if the grant returned one.</param>
public sealed record TokenResponse(
    [property: JsonPropertyName("access_token")] string AccessToken,
    [property: JsonPropertyName("refresh_token")] string? RefreshToken);
