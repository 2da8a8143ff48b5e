/*
 * Signs a user into an agency through Universal Login and keeps the outcome in AuthResult.
 * GetAuthResult returns that cached result or opens a login dialog and, if it is accepted, takes
 * the result from its view model. Login, an explicit interface member, first gets a token from the
 * inner agency handler and reports it to the token manager, then reads the agency's session
 * endpoint to build a result with agency, user, feature flags and scopes. Login caches a result
 * only when its feature flags are not None. The IAuthenticationHandler members pass straight
 * through to the same inner handler.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Authentication;
using System.Text.Json.Serialization;
using Norderio.Partner.Api.Client.Authentication;
using Norderio.Partner.Api.Client.Authentication.Models;
using INPUT.Lib.Extensions;
using INPUT.Interfaces;
using INPUT.ViewModels.Dialogs;
using Microsoft.Extensions.Logging;

namespace INPUT.Authentication;

/// <summary>
/// Authentication provider for Universal Login.
/// </summary>
public class NorderioAuthProvider : IAuthenticationProvider, IAuthenticationHandler, IUniversalLoginService
{
    private readonly IHttpClientFactory httpClientFactory;
    /// <summary>
    /// Shared inner handler: Login sets its AgencyDomain, and the forwarded IAuthenticationHandler
    /// calls use this same instance, so the last domain set stays in effect for them.
    /// </summary>
    private readonly IAgencyAuthenticationHandler authenticationHandler;
    private readonly ITokenManager tokenManager;
    private readonly IDialogService dialogService;
    private readonly Func<UniversalAuthLoginViewModel> loginViewModelFactory;
    private readonly ILogger<NorderioAuthProvider> logger;

    // Feature flag IDs from Norderio Partner API
    private const string NorderioInvestigateFeatureId = "b0dc63e2-4379-4011-81bb-41fd58cb5b42";
    /// <summary>
    /// Both IDs are matched case-insensitively against the session's features array in
    /// GetFeatureFlags.
    /// </summary>
    private const string NorderioInvestigateProFeatureId = "cd6d4bbe-9004-4811-b559-e1941087aa49";

    public NorderioAuthProvider(
        IHttpClientFactory httpClientFactory,
        IAgencyAuthenticationHandler authenticationHandler,
        ITokenManager tokenManager,
        IDialogService dialogService,
        Func<UniversalAuthLoginViewModel> loginViewModelFactory,
        ILogger<NorderioAuthProvider> logger)
    {
        this.httpClientFactory = httpClientFactory;
        this.authenticationHandler = authenticationHandler;
        this.tokenManager = tokenManager;
        this.dialogService = dialogService;
        this.loginViewModelFactory = loginViewModelFactory;
        this.logger = logger;
    }

    /// <summary>
    /// Null until Login succeeds with at least one feature flag or a login dialog is accepted;
    /// SelectedAgency exposes the same value read-only.
    /// </summary>
    private AuthResult? AuthResult { get; set; }

    public AuthResult? SelectedAgency => AuthResult;

    public async Task<AuthResult> GetAuthResult(CancellationToken cancellationToken)
    {
        // Once a result is cached, no dialog is shown again.
        if (AuthResult is not null)
            return AuthResult;

        // Use ShowDialog to await the dialog result
        var viewModel = loginViewModelFactory();
        // ConfigureAwait(false) means the code after the dialog may run off the calling thread.
        var result = await dialogService.ShowDialog(viewModel).ConfigureAwait(false);

        // A dialog result of false or null leaves any earlier cached value untouched.
        if (result == true)
        {
            AuthResult = viewModel.AuthResult;
        }

        // On a first call whose dialog was not accepted, the null-forgiving operator lets null out
        // to the caller.
        return AuthResult!;
    }

    async Task<AuthResult> IUniversalLoginService.Login(string agencyDomain, CancellationToken cancellationToken)
    {
        try
        {
            // The domain is set before the token request so the handler works against the chosen
            // agency.
            authenticationHandler.AgencyDomain = agencyDomain;
            var tokenResponse = await authenticationHandler.GetAuthTokenAsync(cancellationToken).ConfigureAwait(false);
            tokenManager.AuthenticationSuccess(tokenResponse);

            var result = await GetNorderioSessionData(agencyDomain, cancellationToken).ConfigureAwait(false);

            // A login with no known features is rejected and not cached, so a later GetAuthResult
            // still prompts.
            if (result.FeatureFlags == FeatureFlags.None)
            {
                return new AuthResult(AuthErrorResult.FeatureFlagsDisabled);
            }

            AuthResult = result;
            return result;
        }
        catch (AuthenticationException)
        {
            // Only AuthenticationException is handled here; other exceptions, such as a
            // JsonException from parsing the session response, reach the caller.
            tokenManager.AuthenticationFailure();
            return new AuthResult(AuthErrorResult.UnknownError);
        }
    }

    private async Task<AuthResult> GetNorderioSessionData(string agencyDomain, CancellationToken token)
    {
        const string sessionPath = "/api/session";

        try
        {
            var fullUrl = new Uri(GetAgencyRootUri(agencyDomain), sessionPath);

            // GetFromJsonAsync throws HttpRequestException on a non-success status, and that
            // exception is caught below.
            var responseNorderioSessionResult = await httpClientFactory.CreateClient("auth")
                .GetFromJsonAsync<NorderioSessionResponse>(fullUrl, token)
                .ConfigureAwait(false);
            
            // Session data is nested inside the "data" property from Norderio API
            SessionData? sessionData = responseNorderioSessionResult?.Data;

            if (sessionData is not null)
            {
                var general = sessionData.Agency;

                // The pattern match requires a non-null agency id; a missing agency, id or user id
                // falls through to the error result.
                if (general?.Id is Guid agencyId)
                {
                    var user = sessionData.User;

                    if (user?.Id is Guid userId)
                    {
                        // Extract feature flags from session data
                        var featureFlags = sessionData.GetFeatureFlags();
                        var scopes = sessionData.GetScopes();

                        return new AuthResult(
                            agencyId, // It's kind of dumb that we need agency id in the login result...
                            general.Attributes?.Name ?? "",
                            userId,
                            featureFlags,
                            scopes);
                    }
                }
            }
        }
        catch (HttpRequestException ex)
        {
            Log.ErrorRetrievingSessionData(logger, ex);
        }

        // Every failure path here, whether missing data or an HTTP error, yields the same error
        // code.
        return new AuthResult(AuthErrorResult.ErrorRetrievingSessionData);
    }

    private static Uri GetAgencyRootUri(string agencyDomain)
    {
        // The scheme is always https; agencyDomain is used exactly as given.
        return new Uri("https://" + agencyDomain);
    }

    #region IAuthenticationHandler - Delegate to inner handler

    void IAuthenticationHandler.ApplyCredentials(HttpRequestMessage request, TokenResponse tokenResponse)
    {
        // Forwarded unchanged so that callers holding this provider as an IAuthenticationHandler
        // get the inner handler's behaviour.
        authenticationHandler.ApplyCredentials(request, tokenResponse);
    }

    Task<TokenResponse> IAuthenticationHandler.GetAuthTokenAsync(CancellationToken cancellationToken)
    {
        return authenticationHandler.GetAuthTokenAsync(cancellationToken);
    }

    #endregion

    #region Session Data Models

    /// <summary>
    /// Wrapper response for GET /api/session endpoint.
    /// The actual session data is nested inside the "data" property.
    /// </summary>
    private record NorderioSessionResponse([property: JsonPropertyName("data")] SessionData? Data);

    /// <summary>
    /// Session data from GET /api/session endpoint.
    /// </summary>
    private record SessionData(
        [property: JsonPropertyName("scopes")] string[]? Scopes,
        [property: JsonPropertyName("features")] SessionFeature[]? Features,
        [property: JsonPropertyName("agency")] Agency? Agency,
        [property: JsonPropertyName("user")] User? User)
    {
        /// <summary>
        /// Helper method to check if session has a specific scope.
        /// </summary>
        public bool HasScope(UserScopes scope)
        {
            // A scope whose GetValue is null can never match, so it is never set by GetScopes.
            var scopeValue = scope.GetValue();
            if (scopeValue is null || Scopes is null)
            {
                return false;
            }
            // Case-insensitive comparison: "READ" in the JSON matches a scope value of "read".
            return Scopes.Any(x => string.Equals(x, scopeValue, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets the combined UserScopes flags from the session scopes.
        /// </summary>
        public UserScopes GetScopes()
        {
            var result = UserScopes.None;
            // Enum.GetValues includes None and any combined members; None adds nothing when ORed
            // in.
            var scopeValues = Enum.GetValues<UserScopes>();

            for (var i = 0; i < scopeValues.Length; i++)
            {
                var scope = scopeValues[i];
                if (HasScope(scope))
                {
                    // Each matching scope is ORed in, so a session listing two scopes yields both
                    // flags combined.
                    result |= scope;
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts FeatureFlags from the features array.
        /// </summary>
        public FeatureFlags GetFeatureFlags()
        {
            var flags = FeatureFlags.None;

            // x?.Id tolerates null entries in the array; the two checks are independent, so both
            // flags can be set at once.
            if (Features is not null && Features.Any(x => string.Equals(x?.Id, NorderioInvestigateFeatureId, StringComparison.OrdinalIgnoreCase)))
            {
                flags |= FeatureFlags.NorderioInvestigate;
            }

            if (Features is not null && Features.Any(x => string.Equals(x?.Id, NorderioInvestigateProFeatureId, StringComparison.OrdinalIgnoreCase)))
            {
                flags |= FeatureFlags.NorderioInvestigatePro;
            }

            return flags;
        }
    }

    /// <summary>
    /// Feature object from session data, which has feature id and name.
    /// </summary>
    private record SessionFeature(
        [property: JsonPropertyName("id")] string Id,
        [property: JsonPropertyName("name")] string Name);

    /// <summary>
    /// Agency object from session data, which has optional id and attributes.
    /// </summary>
    private record Agency(
        [property: JsonPropertyName("id")] Guid? Id,
        [property: JsonPropertyName("attributes")] AgencyAttributes Attributes);

    /// <summary>
    /// Agency attributes containing display name.
    /// </summary>
    private record AgencyAttributes([property: JsonPropertyName("name")] string Name);

    /// <summary>
    /// User object from session data containing optional user id.
    /// </summary>
    private record User([property: JsonPropertyName("id")] Guid? Id);

    #endregion
}
