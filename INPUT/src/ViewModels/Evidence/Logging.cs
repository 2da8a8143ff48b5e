/*
 * Source-generated error logging extensions on ILogger for evidence work, covering uploads,
 * downloads, eform loading and listing, transcripts, and nodes without a file path. The generator
 * writes each partial body and caches its template, binds parameters to placeholders by name, and
 * records a trailing Exception as the entry's exception, not as message text.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Evidence;

/// <summary>
/// A helper class used to offload logging boilerplate from the main view model.
/// </summary>
public static partial class Log
{
    /// <summary>
    /// Event ids 701 to 706 are fixed per failure kind. Renumbering or reusing one changes how
    /// existing log filters and queries match these entries.
    /// </summary>
    [LoggerMessage(
        EventId = 701, Level = LogLevel.Error,
        Message = "Error while uploading file {FileName} for agency: {AgencyId}")]
    public static partial void ErrorUploadingEvidence(
        this ILogger logger,
        string fileName, string agencyId,
        Exception ex);

    /// <summary>
    /// Both ids are Guids here, unlike the string pair in the upload entry.
    /// </summary>
    [LoggerMessage(
        EventId = 702, Level = LogLevel.Error,
        Message = "Error while downloading form {CompletedFormId} for agency: {AgencyId}")]
    public static partial void ErrorDownloadingCertificateMedia(
        this ILogger logger,
        Guid completedFormId, Guid agencyId,
        Exception ex);

    /// <summary>
    /// Parameter order differs from placeholder order, but name binding still puts filePath into
    /// FilePath.
    /// </summary>
    [LoggerMessage(
        EventId = 703, Level = LogLevel.Error,
        Message = "Failed to load file for form {EformName} at expected path: {FilePath}")]
    public static partial void FailedToLoadEformFile(
        this ILogger logger,
        string filePath, string eformName,
        Exception ex);
    
    [LoggerMessage(
        EventId = 704, Level = LogLevel.Error,
        Message = "Error while retrieving list of eforms for evidence: {EvidenceId}, in agency: {AgencyId}")]
    public static partial void ErrorRetrievingListOfEforms(
        this ILogger logger,
        Guid evidenceId, Guid agencyId,
        Exception ex);
    
    /// <summary>
    /// Has no Exception, so it reports a missing path found by the caller rather than a caught
    /// failure.
    /// </summary>
    [LoggerMessage(
        EventId = 705, Level = LogLevel.Error,
        Message = "Node {nodeType} with {nodeId} cannot upload without a file path.")]
    public static partial void NodeMissingOriginalFilePath(this ILogger logger, 
        string nodeType, Guid nodeId);

    /// <summary>
    /// Same Guid pair as 704; only the event id and message tell the two apart.
    /// </summary>
    [LoggerMessage(
        EventId = 706, Level = LogLevel.Error,
        Message = "Error while downloading transcript for evidence: {EvidenceId}, in agency: {AgencyId}")]
    public static partial void ErrorDownloadingTranscript(
        this ILogger logger,
        Guid evidenceId, Guid agencyId,
        Exception ex);
}
