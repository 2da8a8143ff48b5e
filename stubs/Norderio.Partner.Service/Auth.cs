// Stand-in for the partner evidence service's sign-in: OAuth 2.0 tokens for the client-credentials grant
// (POST v1/oauth/token), and the universal-auth flow (issuer discovery of the store's agency, OpenID
// configuration, the browser's authorize step with PKCE, the authorization-code and refresh-token grants).
// Not the real server.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static partial void MapAuth(WebApplication app, Store store)
    {
        app.MapPost("/v1/oauth/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            if (form["grant_type"] != "client_credentials")
                return Results.Json(new { error = "unsupported_grant_type" }, statusCode: 400);
            if (form["partner_id"] != Store.PartnerId || form["client_id"] != Store.ClientId || form["client_secret"] != Store.ClientSecret)
                return Results.Json(new { error = "invalid_client" }, statusCode: 401);
            return TokenResult(store.IssueToken(withRefreshToken: false));
        }).AllowAnonymous();

        // The client asks "norderio.api-logins.{agency}.com/api/claim/basic" relative to its base address; an
        // agency domain other than the store's is not found.
        app.MapGet("/{loginHost}/api/claim/basic", (HttpRequest request, string loginHost, string? resource, string? rel) =>
        {
            if (resource != store.AgencyDomain || rel != "issuer" || loginHost != $"norderio.api-logins.{resource}.com")
                return Results.NotFound();
            var issuer = $"{request.Scheme}://{request.Host}/.well-known/oauth-authorization-server";
            return Results.Json(new { subject = "acct:" + resource, links = new[] { new { rel = "issuer", href = issuer } } });
        }).AllowAnonymous();

        app.MapGet("/.well-known/openid-configuration", (HttpRequest request) =>
        {
            var root = $"{request.Scheme}://{request.Host}/";
            return Results.Json(new { issuer = root, authorization_endpoint = root + "oauth2/authorize", token_endpoint = root + "oauth2/token" });
        }).AllowAnonymous();

        // The browser's step: the user is taken as signed in, a code is issued and the browser is sent back
        // to the app's local listener at redirect_uri.
        app.MapGet("/oauth2/authorize", (HttpRequest request) =>
        {
            var q = request.Query;
            string? redirectUri = q["redirect_uri"], state = q["state"];
            if (string.IsNullOrEmpty(redirectUri) || !Uri.TryCreate(redirectUri, UriKind.Absolute, out _))
                return Results.BadRequest();
            if (q["response_type"] != "code" || q["code_challenge_method"] != "S256" || string.IsNullOrEmpty(q["code_challenge"])
                || string.IsNullOrEmpty(q["client_id"]) || string.IsNullOrEmpty(state))
                return Results.Redirect(redirectUri + "?error=invalid_request&state=" + Uri.EscapeDataString(state ?? ""));
            var code = store.IssueCode(new PendingCode(q["client_id"]!, redirectUri, q["code_challenge"]!));
            return Results.Redirect(redirectUri + "?code=" + code + "&state=" + Uri.EscapeDataString(state));
        }).AllowAnonymous();

        app.MapPost("/oauth2/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            string? clientId = form["client_id"];
            switch ((string?)form["grant_type"])
            {
                case "authorization_code":
                    if (!store.TryTakeCode(form["code"]!, out var pending) || pending.ClientId != clientId
                        || pending.RedirectUri != form["redirect_uri"] || pending.CodeChallenge != Store.S256((string?)form["code_verifier"] ?? ""))
                        return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
                    return TokenResult(store.IssueToken(withRefreshToken: true));
                case "refresh_token":
                    if (string.IsNullOrEmpty(clientId) || !store.TryTakeRefreshToken(form["refresh_token"]!))
                        return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
                    return TokenResult(store.IssueToken(withRefreshToken: true));
                default:
                    return Results.Json(new { error = "unsupported_grant_type" }, statusCode: 400);
            }
        }).AllowAnonymous();
    }

    static IResult TokenResult((string AccessToken, string? RefreshToken) token) =>
        Results.Json(new { access_token = token.AccessToken, token_type = "Bearer", expires_in = 3600, refresh_token = token.RefreshToken });

    /// <summary>Every endpoint not marked anonymous needs a token this service issued and has not revoked.</summary>
    static Task RequireToken(HttpContext context, RequestDelegate next, Store store)
    {
        var endpoint = context.GetEndpoint();
        if (endpoint is null || endpoint.Metadata.GetMetadata<IAllowAnonymous>() is not null || store.IsSignedIn(context.Request))
            return next(context);
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        return Task.CompletedTask;
    }
}

/// <summary>A code from the authorize step, waiting for its exchange.</summary>
public sealed record PendingCode(string ClientId, string RedirectUri, string CodeChallenge);

public sealed partial class Store
{
    /// <summary>The one client-credentials client the stand-in knows.</summary>
    public const string PartnerId = "5c0f3a52-8d3e-4a7b-9c61-2f4e7d9b1a08", ClientId = "test-client", ClientSecret = "test-secret";

    readonly ConcurrentDictionary<string, DateTimeOffset> _AccessTokens = new();
    readonly ConcurrentDictionary<string, byte> _RefreshTokens = new();
    readonly ConcurrentDictionary<string, PendingCode> _Codes = new();

    public (string AccessToken, string? RefreshToken) IssueToken(bool withRefreshToken)
    {
        var access = NewSecret();
        _AccessTokens[access] = DateTimeOffset.UtcNow.AddHours(1);
        string? refresh = null;
        if (withRefreshToken)
            _RefreshTokens[refresh = NewSecret()] = 0;
        return (access, refresh);
    }

    /// <summary>Makes every access token issued so far invalid, as if they had expired.</summary>
    public void RevokeAccessTokens() => _AccessTokens.Clear();

    public string IssueCode(PendingCode pending)
    {
        var code = NewSecret();
        _Codes[code] = pending;
        return code;
    }

    public bool TryTakeCode(string code, out PendingCode pending) => _Codes.TryRemove(code ?? "", out pending!);

    /// <summary>A refresh token is used once; the refreshed response carries a new one.</summary>
    public bool TryTakeRefreshToken(string refreshToken) => _RefreshTokens.TryRemove(refreshToken ?? "", out _);

    /// <summary>A bearer token, or a cookie whose value is a token, that this service issued and that has not expired.</summary>
    public bool IsSignedIn(HttpRequest request)
    {
        var authorization = request.Headers.Authorization.ToString();
        var candidates = request.Cookies.Select(c => c.Value).ToList();
        if (authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            candidates.Add(authorization["Bearer ".Length..].Trim());
        return candidates.Any(t => _AccessTokens.TryGetValue(t, out var expires) && expires > DateTimeOffset.UtcNow);
    }

    public static string S256(string verifier) =>
        Convert.ToBase64String(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))).Replace('+', '-').Replace('/', '_').TrimEnd('=');

    static string NewSecret() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
}
