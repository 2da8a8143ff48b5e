using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Authentication.Models;

/// <summary>
/// The endpoints of an agency's OpenID configuration document used by the universal-auth flow.
/// </summary>
/// <param name="AuthorizationEndpoint">The endpoint the browser is sent to for signing in.</param>
/// <param name="TokenEndpoint">The endpoint that exchanges a code or refresh token for tokens.</param>
public sealed record OAuthConfiguration(
    [property: JsonPropertyName("authorization_endpoint")] Uri? AuthorizationEndpoint,
    [property: JsonPropertyName("token_endpoint")] Uri? TokenEndpoint);
