/*
 * Extension methods on ILogger for license checks, license file download and cleanup, and fetching
 * AI instrumentation keys by region. Each partial method gets its body from the logging source
 * generator through its LoggerMessage attribute. The attribute gives the method a fixed event ID,
 * a level and a message template. Template placeholders bind to method parameters by name, while
 * an Exception parameter is attached to the log entry instead of filling a placeholder.
 */
using Microsoft.Extensions.Logging;

namespace INPUT.Services;

[Obsolete("This should be avoided. Use a more exact namespace")]
public static partial class Log
{
    /// <summary>
    /// The interpolated strings contain no interpolation holes, so the $ prefix only changes brace
    /// handling.
    /// </summary>
    [LoggerMessage(
        EventId = 401,
        Level = LogLevel.Error,
        Message = $"Error getting minimum required version")]
    public static partial void ErrorGettingMinimumRequiredVersion(this ILogger logger, Exception ex);

    [LoggerMessage(
        EventId = 402,
        Level = LogLevel.Error,
        Message = $"Error getting dongle license key from web service")]
    public static partial void ErrorGettingDongleLicenseKeyFromWebService(this ILogger logger, Exception ex);

    /// <summary>
    /// In an interpolated string the doubled braces yield the literal template text
    /// {DongleSerialNumber}, which the generator binds to the dongleSerialNumber parameter.
    /// </summary>
    [LoggerMessage(
        EventId = 403,
        Level = LogLevel.Error,
        Message = $"Couldn't get dongle license key from web service using the USB serial number {{DongleSerialNumber}}")]
    public static partial void NoLicenseKeyReturnedFromWebService(this ILogger logger, string dongleSerialNumber);

    /// <summary>
    /// Critical-level entries here only record the event; the method itself does not stop the
    /// application despite the message text.
    /// </summary>
    [LoggerMessage(
        EventId = 404,
        Level = LogLevel.Critical,
        Message = $"The current license {{LicenseKey}} is invalid. Support End Date: {{SupportEndDate}}. Shutting Down Application.")]
    public static partial void LicenseUpdateStatusIsInvalid(this ILogger logger, string licenseKey, DateTime supportEndDate);

    /// <summary>
    /// The placeholders appear in a different order than the parameters, which is allowed because
    /// binding is by name, not position.
    /// </summary>
    [LoggerMessage(
        EventId = 405,
        Level = LogLevel.Critical,
        Message = $"The current license is out of support. Is dongle? {{IsDongleLicense}}. License Key: {{LicenseKey}}. Dongle Key: {{DongleKey}}. Support End Date: {{SupportEndDate}}. Shutting Down Application.")]
    public static partial void LicenseIsOutOfSupport(this ILogger logger, string licenseKey, string dongleKey, bool isDongleLicense, DateTime supportEndDate);

    [LoggerMessage(
    EventId = 406,
    Level = LogLevel.Warning,
    Message = $"Failed to download license file from {{DownloadUri}}")]
    public static partial void FailedToDownloadLicenseFile(this ILogger logger, Uri downloadUri, Exception exception);

    [LoggerMessage(
    EventId = 407,
    Level = LogLevel.Error,
    Message = $"Failed to delete temp license file {{LicenseFilePath}}")]
    public static partial void FailedToDeleteTempLicenseFile(this ILogger logger, string licenseFilePath, Exception exception);

    /// <summary>
    /// Without the $ prefix, single braces already form the template placeholders {LicenseFile} and
    /// {LicenseId}.
    /// </summary>
    [LoggerMessage(
        EventId = 408,
        Level = LogLevel.Information,
        Message = "Matching license found: {LicenseFile} with ID {LicenseId}. Updating existing license.")]
    public static partial void MatchingLicenseFound(this ILogger logger, string licenseFile, Guid licenseId);

    [LoggerMessage(
    EventId = 409,
    Level = LogLevel.Critical,
    Message = $"The current license {{LicenseKey}} is expired. Shutting Down Application.")]
    public static partial void LicenseUpdateStatusIsExpired(this ILogger logger, string licenseKey);

    [LoggerMessage(
        EventId = 410,
        Level = LogLevel.Information,
        Message = $"Failed decryption of AI instrumentation key for region {{Region}}")]
    public static partial void AiInstrumentationKeyFailedDecryption(this ILogger logger, string encryptionKey, string region, Exception e);

    [LoggerMessage(
        EventId = 411,
        Level = LogLevel.Information,
        Message = $"Failed getting AI instrumentation key for region {{Region}}")]
    public static partial void AiInstrumentationKeyHttpReuquestFailed(this ILogger logger, string region, Exception e);

    [LoggerMessage(
        EventId = 412,
        Level = LogLevel.Information,
        Message = $"Operation cancelled when trying to retrieve AI instrumentation key for region {{Region}}")]
    public static partial void AiInstrumentationKeyRetrievalOperationCancelled(this ILogger logger, string region, OperationCanceledException e);

    /// <summary>
    /// Takes no arguments, so every call writes the same fixed message under event 413.
    /// </summary>
    [LoggerMessage(
        EventId = 413,
        Level = LogLevel.Information,
        Message = $"No local license detected.")]
    public static partial void NoLocalLicenseDetected(this ILogger logger);
}
