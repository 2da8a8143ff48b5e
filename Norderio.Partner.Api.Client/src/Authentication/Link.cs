using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Authentication;

/// <summary>
/// Represents a link extracted from GraphQL error response.
/// </summary>
/// <param name="Rel">Relationship type (e.g., "authorize").</param>
/// <param name="Href">URL for the authentication flow.</param>
internal sealed record Link(
    [property: JsonPropertyName("rel")] string Rel,
    [property: JsonPropertyName("href")] Uri Href);
