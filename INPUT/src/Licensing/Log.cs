/*
 * Defines the licensing log events as extension methods on ILogger, so callers write
 * logger.SkipUsbDevice(ex, id). The LoggerMessage source generator supplies each partial method's
 * body. Event IDs run in sequence from 301 to 314. Each placeholder in a message template binds to
 * the parameter of the same name. An Exception parameter is attached to the log entry rather than
 * formatted into the text.
 */
namespace INPUT.Licensing;

using System;
using Microsoft.Extensions.Logging;

// ReSharper disable InconsistentNaming
public static partial class Log
{
    [LoggerMessage(
        EventId = 301,
        Level = LogLevel.Information,
        Message = "Error getting dongle license on drive change")]
    public static partial void ErrorGettingDongleLicenseWhenDriveChanged(
        this ILogger logger,
        Exception ex);

    /// <summary>
    /// The {DongleId} placeholder is filled from the dongleId parameter by name, while the
    /// exception travels separately as the entry's exception.
    /// </summary>
    [LoggerMessage(
        EventId = 302,
        Level = LogLevel.Warning,
        Message =
            "Skipping USB device '{DongleId}' because it is not an Norderio Investigate dongle.")]
    public static partial void SkipUsbDevice(
        this ILogger logger,
        Exception ex,
        string dongleId);

    [LoggerMessage(
        EventId = 303,
        Level = LogLevel.Error,
        Message =
            "Error importing license file: \"{LicenseFile}\"")]
    public static partial void ErrorImportingLicenseFile(
        this ILogger logger,
        Exception ex,
        string licenseFile);

    /// <summary>
    /// Debug level means this is written only when the category's minimum level is Debug or lower,
    /// so a default Information filter drops it.
    /// </summary>
    [LoggerMessage(
        EventId = 304,
        Level = LogLevel.Debug,
        Message =
            "Imported new license file:  \"{LicenseFile}\"")]
    public static partial void ImportedLicenseFile(
        this ILogger logger,
        string licenseFile);

    [LoggerMessage(
        EventId = 305,
        Level = LogLevel.Error,
        Message = "Error loading license file")]
    public static partial void ErrorLoadingLicenseFile(
        this ILogger logger,
        Exception ex);

    /// <summary>
    /// The three string placeholders bind by name, not position, to failureType, message and
    /// resolution, and none of them is an exception.
    /// </summary>
    [LoggerMessage(
        EventId = 306,
        Level = LogLevel.Warning,
        Message = "License Validation Failure {FailureType}: {Message} - {Resolution}")]
    public static partial void LicenseValidationFailure(
        this ILogger logger,
        string failureType,
        string message,
        string resolution);

    [LoggerMessage(
        EventId = 307,
        Level = LogLevel.Information,
        Message = "No dongle key, using license key {LicenseKey} from current license data")]
    public static partial void UsingLicenseKeyFromCurrentData(
        this ILogger logger,
        string licenseKey);

    [LoggerMessage(
        EventId = 308,
        Level = LogLevel.Information,
        Message = "No license code, looking up license code from hardwareId {HardwareId}")]
    public static partial void LookupLicenseCodeFromHardwareId(
        this ILogger logger,
        string hardwareId);

    /// <summary>
    /// Takes nothing besides the logger, so the entry is fixed text with no structured values.
    /// </summary>
    [LoggerMessage(
        EventId = 309,
        Level = LogLevel.Warning,
        Message = "No hardware id or license code")]
    public static partial void NoHardwareIdOrLicenseCode(this ILogger logger);

    [LoggerMessage(
        EventId = 310,
        Level = LogLevel.Information,
        Message = "Retrieved user {User} from license code: {LicenseCode}")]
    public static partial void RetrievedUserFromLicenseCode(
        this ILogger logger,
        string user,
        string licenseCode);

    [LoggerMessage(
        EventId = 311,
        Level = LogLevel.Error,
        Message = "Failed to retrieve a license code")]
    public static partial void FailedToRetrieveLicenseCode(this ILogger logger);

    /// <summary>
    /// The exception parameter is named e here rather than ex; the generator recognizes it by its
    /// Exception type, so either name works.
    /// </summary>
    [LoggerMessage(
        EventId = 312,
        Level = LogLevel.Error,
        Message = "Error getting license code")]
    public static partial void ErrorGettingLicenseCode(this ILogger logger, Exception e);

    [LoggerMessage(
        EventId = 313,
        Level = LogLevel.Error,
        Message = "Error validating license")]
    public static partial void ErrorValidatingLicenseFile(this ILogger logger, Exception e);

    /// <summary>
    /// Event IDs must stay distinct within this class, because the generator reports a repeated ID
    /// as a diagnostic.
    /// </summary>
    [LoggerMessage(
        EventId = 314,
        Level = LogLevel.Error,
        Message = "Error running diagnostics")]
    public static partial void ErrorRunningDiagnostics(this ILogger logger, Exception e);
}
