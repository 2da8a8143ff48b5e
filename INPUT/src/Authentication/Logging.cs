/*
 * Source-generated logging extension methods for authentication. Event 201 logs a session-data
 * failure as an error with its exception. Event 202 records the entered agency domain as a
 * structured field.
 */
using Microsoft.Extensions.Logging;

namespace INPUT.Authentication;

public static partial class Log
{
    [LoggerMessage(
        EventId = 201,
        Level = LogLevel.Error,
        Message = "Error retrieving session data")]
    public static partial void ErrorRetrievingSessionData(
        this ILogger logger,
        Exception ex);

    [LoggerMessage(
        EventId = 202,
        Level = LogLevel.Information,
        Message = "User entered agency domain {AgencyDomain}")]
    public static partial void UserEnteredAgencyDomain(
        this ILogger logger, string agencyDomain);
}
