using System;
using System.Net;
using Microsoft.Extensions.Logging;

namespace Norderio.Partner.Api.Client;

public static partial class Log
{
    ///<summary>
    /// Error returned from authorization endpoint: {Error}
    ///</summary>
    [LoggerMessage(EventId = 1001, Level = LogLevel.Error, Message = "Error returned from authorization endpoint: {Error}")]
    public static partial void AuthorizationEndpointErrorReturned(this ILogger logger, string error);

    ///<summary>
    /// No code or state returned from authorization endpoint
    ///</summary>
    [LoggerMessage(EventId = 1002, Level = LogLevel.Error, Message = "No code or state returned from authorization endpoint")]
    public static partial void AuthorizationEndpointNoCodeOrState(this ILogger logger);

    ///<summary>
    /// Received request with invalid state that does not match
    ///</summary>
    [LoggerMessage(EventId = 1003, Level = LogLevel.Error, Message = "Received request with invalid state that does not match")]
    public static partial void AuthorizationEndpointStateDoesNotMatch(this ILogger logger);

    ///<summary>
    /// No access token returned in token exchange response
    ///</summary>
    [LoggerMessage(EventId = 1004, Level = LogLevel.Error, Message = "No access token returned in token exchange response")]
    public static partial void AuthorizationEndpointNoAccessToken(this ILogger logger);

    ///<summary>
    /// Failed to exchange auth code {ResponseCode} {ResponseContent}
    ///</summary>
    [LoggerMessage(EventId = 1005, Level = LogLevel.Error, Message = "Failed to exchange auth code {ResponseCode} {ResponseContent}")]
    public static partial void AuthorizationEndpointFailedToExchangeToken(this ILogger logger, HttpStatusCode responseCode, string responseContent);

    ///<summary>
    /// Using cached token response
    ///</summary>
    [LoggerMessage(EventId = 1006, Level = LogLevel.Information, Message = "Using cached token response")]
    public static partial void UsingCachedTokenResponse(this ILogger logger);

    ///<summary>
    /// Refresh lock acquired
    ///</summary>
    [LoggerMessage(EventId = 1007, Level = LogLevel.Information, Message = "Refresh lock acquired")]
    public static partial void RefreshLockAcquired(this ILogger logger);

    ///<summary>
    /// Redirecting to authorization endpoint: {AuthorizationEndpoint}
    ///</summary>
    [LoggerMessage(EventId = 1008, Level = LogLevel.Information, Message = "Redirecting to authorization endpoint: {AuthorizationEndpoint}")]
    public static partial void AuthorizationEndpointRedirected(this ILogger logger, Uri authorizationEndpoint);

    ///<summary>
    /// Received callback from authorization endpoint: {RequestUri}
    ///</summary>
    [LoggerMessage(EventId = 1009, Level = LogLevel.Information, Message = "Received callback from authorization endpoint: {RequestUri}")]
    public static partial void AuthorizationEndpointReceivedCallback(this ILogger logger, Uri requestUri);

    ///<summary>
    /// Token refreshed
    ///</summary>
    [LoggerMessage(EventId = 1010, Level = LogLevel.Information, Message = "Token refreshed")]
    public static partial void TokenRefreshed(this ILogger logger);

    ///<summary>
    /// OAuth configuration found for agency {AgencyDomain} with authorization endpoint {AuthorizationEndpoint} and token endpoint {TokenEndpoint}
    ///</summary>
    [LoggerMessage(EventId = 1011, Level = LogLevel.Information, Message = "OAuth configuration found for agency {AgencyDomain} with authorization endpoint {AuthorizationEndpoint} and token endpoint {TokenEndpoint}")]
    public static partial void OAuthConfigurationFound(this ILogger logger, string agencyDomain, Uri? authorizationEndpoint, Uri? tokenEndpoint);

    ///<summary>
    /// Token exchange successful
    ///</summary>
    [LoggerMessage(EventId = 1012, Level = LogLevel.Information, Message = "Token exchange successful")]
    public static partial void TokenExchangeSuccessful(this ILogger logger);

    ///<summary>
    /// Failed to receive region code from agency {AgencyDomain}
    ///</summary>
    [LoggerMessage(EventId = 2001, Level = LogLevel.Error, Message = "Failed to receive region code from agency {AgencyDomain}")]
    public static partial void FailedToRetrieveRegionCode(this ILogger logger, string agencyDomain);
}
