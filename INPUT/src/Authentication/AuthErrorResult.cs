/*
 * Authentication failure codes, with None for no error and one member for each failure point, from
 * missing endpoints to redirect and token errors.
 */
namespace INPUT.Authentication;

public enum AuthErrorResult
{
    None,
    UniversalLoginDisabled,
    UnknownError,
    NoAuthorizationEndpoint,
    NoTokenEndpoint,
    OAuthResponseError,
    RedirectError,
    RedirectMissingData,
    RedirectInvalidState,
    FailedToExchangeToken,
    NoAccessToken,
    ErrorRetrievingSessionData,
    InvalidResponseData,
    FeatureFlagsDisabled
}
