/*
 * Defines source-generated ILogger extension methods for remote streaming failures. Each logs at
 * Error level and records the partner, evidence and file GUIDs as structured values.
 */
using System;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Ffplay;

public static partial class Log
{
    /// <summary>
    /// Event 801 also takes the exception, so its details travel with the entry. SkipEnabledCheck
    /// makes the generated code log without first testing whether Error is enabled.
    /// </summary>
    [LoggerMessage(EventId = 801, Level = LogLevel.Error, SkipEnabledCheck = true, Message = "Error retrieving streaming URI. Partner ID {PartnerId}, Evidence ID {EvidenceID}, File ID {FileID}")]
    public static partial void ErrorRetrievingStreamingUri(this ILogger logger, Guid partnerId, Guid evidenceId, Guid fileId, Exception ex);

    /// <summary>
    /// Events 802 and 803 take no exception, so their entries carry only the three IDs.
    /// </summary>
    [LoggerMessage(EventId = 802, Level = LogLevel.Error, SkipEnabledCheck = true, Message = "Failed to retrieve access token for remote stream. Partner ID {PartnerId}, Evidence ID {EvidenceID}, File ID {FileID}")]
    public static partial void FailedToRetrieveAccessToken(this ILogger logger, Guid partnerId, Guid evidenceId, Guid fileId);

    [LoggerMessage(EventId = 803, Level = LogLevel.Error, SkipEnabledCheck = true, Message = "Failed open remote streaming URI. Partner ID {PartnerId}, Evidence ID {EvidenceID}, File ID {FileID}")]
    public static partial void FailedToOpenStreamingUri(this ILogger logger, Guid partnerId, Guid evidenceId, Guid fileId);
}
