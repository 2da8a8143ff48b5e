using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Authentication;

/// <summary>
/// Represents an OAuth 2.0 authorization request for Norderio Prism.
/// </summary>
/// <param name="PartnerId">Your Norderio Prism partner id.</param>
/// <param name="ClientId">OAuth 2.0 client ID obtained from Norderio.</param>
/// <param name="ClientSecret">OAuth 2.0 client secret from Norderio.</param>
internal sealed record ClientCredentials(
    [property: JsonPropertyName("partner_id")] string PartnerId,
    [property: JsonPropertyName("client_id")] string ClientId,
    [property: JsonPropertyName("client_secret")] string ClientSecret)
{
    /// <summary>
    /// Gets the grant type for client credentials.
    /// </summary>
    [JsonPropertyName("grant_type")]
    public string GrantType => "client_credentials";
}
