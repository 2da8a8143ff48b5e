/*
 * Defines the error-level log entries for the case view models as extension methods on ILogger;
 * the LoggerMessage source generator writes each method's body from its attribute. A caller writes
 * logger.Method(args, ex). The generator binds each {Placeholder} in the message to the parameter
 * of the same name. A trailing Exception parameter goes to the entry as its exception and is not
 * formatted into the text. Event IDs cover 101 to 115 with no repeats, so each message can be
 * filtered by its ID.
 */
using System;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Cases;

public static partial class Log
{
    /// <summary>
    /// The agency ID is a non-nullable Guid here, so every entry carries a concrete agency value.
    /// </summary>
    [LoggerMessage(
        EventId = 101,
        Level = LogLevel.Error,
        Message = "Error retrieving cases for agency {AgencyId}")]
    public static partial void ErrorLoadingCaseListForAgency(this ILogger logger, Guid agencyId, Exception ex);

    [LoggerMessage(
        EventId = 102,
        Level = LogLevel.Error,
        Message = "Error loading users for Agency {AgencyId}")]
    public static partial void ErrorLoadingUsersForAgency(this ILogger logger, Guid agencyId, Exception ex);

    /// <summary>
    /// Event ID 115 is out of numeric order in this file. Loggers match entries by the ID's value,
    /// not by where it is declared, so its position here has no effect.
    /// </summary>
    [LoggerMessage(
        EventId = 115,
        Level = LogLevel.Error,
        Message = "Error loading external users for Agency {AgencyId}")]
    public static partial void ErrorLoadingExternalUsersForAgency(this ILogger logger, Guid agencyId, Exception ex);

    /// <summary>
    /// Case and agency IDs are passed as strings here, not Guids, so callers log them in whatever
    /// text form they hold.
    /// </summary>
    [LoggerMessage(
        EventId = 103,
        Level = LogLevel.Error,
        Message = "Error while retrieving selected case: {CaseId}, {AgencyId}")]
    public static partial void ErrorLoadingSelectedCase(this ILogger logger, string caseId, string agencyId, Exception ex);

    /// <summary>
    /// Takes no Exception, so the entry carries only the case and agency IDs.
    /// </summary>
    [LoggerMessage(
        EventId = 104,
        Level = LogLevel.Error,
        Message = "Failed to retrieve selected case: {CaseId}, {AgencyId}")]
    public static partial void FailedLoadingSelectedCase(this ILogger logger, string caseId, string agencyId);

    [LoggerMessage(
        EventId = 105,
        Level = LogLevel.Error,
        Message = "Error while retrieving evidence for selected case: {CaseId}, {AgencyId}")]
    public static partial void ErrorRetrievingCaseEvidence(this ILogger logger, string caseId, string agencyId, Exception ex);

    [LoggerMessage(
        EventId = 106,
        Level = LogLevel.Error,
        Message = "Error while retrieving evidence file with ID {FileId} for evidence: {EvidenceId} from Agency: {AgencyId}")]
    public static partial void ErrorDownloadingEvidenceFile(this ILogger logger, Guid fileId, Guid evidenceId, Guid agencyId, Exception ex);

    [LoggerMessage(
        EventId = 107,
        Level = LogLevel.Error,
        Message = "Error while attempting to retrieve transcript for evidence: {EvidenceId}")]
    public static partial void ErrorDownloadingEvidenceTranscript(this ILogger logger, Guid evidenceId, Exception ex);

    [LoggerMessage(
        EventId = 108,
        Level = LogLevel.Error,
        Message = "Error while attempting to Delete file:{FilePath}")]
    public static partial void ErrorDeletingInvalidEvidenceFile(this ILogger logger, string filePath, Exception ex);

    /// <summary>
    /// The message puts {EvidenceName} before {EvidenceId}, but the parameters come in the opposite
    /// order. Placeholders bind by name, so each value still lands in its own slot.
    /// </summary>
    [LoggerMessage(
        EventId = 109,
        Level = LogLevel.Error,
        Message = "Error while attempting to restore evidence: {EvidenceName}, {EvidenceId}")]
    public static partial void ErrorRestoringEvidence(this ILogger logger, Guid? evidenceId, string evidenceName, Exception ex);

    [LoggerMessage(
        EventId = 110,
        Level = LogLevel.Error,
        Message = "Error while retrieving evidence: {EvidenceId}")]
    public static partial void ErrorRetrievingEvidence(this ILogger logger, Guid evidenceId, Exception ex);

    [LoggerMessage(
        EventId = 111,
        Level = LogLevel.Error,
        Message = "Error while adding category to agency: {Tag}")]
    public static partial void ErrorAddingEvidenceCategory(this ILogger logger, string tag, Exception ex);

    /// <summary>
    /// The case ID is a nullable Guid, so callers can log this even when no case ID is set.
    /// </summary>
    [LoggerMessage(
        EventId = 112,
        Level = LogLevel.Error,
        Message = "Error while loading case folders: {CaseId}")]
    public static partial void ErrorLoadingCaseFolders(this ILogger logger, Guid? caseId, Exception ex);

    [LoggerMessage(
        EventId = 113,
        Level = LogLevel.Error,
        Message = "Error while loading agency categories: {AgencyId}")]
    public static partial void ErrorLoadingCategories(this ILogger logger, Guid? agencyId, Exception ex);

    /// <summary>
    /// Like the folder and category entries above, this takes a nullable Guid.
    /// </summary>
    [LoggerMessage(
        EventId = 114,
        Level = LogLevel.Error,
        Message = "Error while downloading evidence: {EvidenceId}")]
    public static partial void ErrorDownloadingEvidence(this ILogger logger, Guid? evidenceId, Exception ex);
}
