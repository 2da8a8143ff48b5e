/*
 * Declares source-generated logging methods for map key retrieval, each with a fixed event id from
 * 501 to 504 and a fixed level. The generator supplies the method bodies, and the exception
 * arguments are attached as the logged exception rather than formatted into the message.
 */
using Microsoft.Extensions.Logging;

namespace INPUT.Mapping;

public static partial class Log
{
    [LoggerMessage(EventId = 501, Level = LogLevel.Warning,
        Message = "Retrieving mapping API key cancelled")]
    public static partial void RetrievingMappingApiKeyCancelled(this ILogger logger, Exception e);

    [LoggerMessage(EventId = 502, Level = LogLevel.Error,
        Message = "Failed to retrieve mapping API key")]
    public static partial void RetrievingMappingApiKeyFailed(this ILogger logger, Exception e);

    [LoggerMessage(EventId = 503, Level = LogLevel.Information,
        Message = "Successfully retrieved Mapping API Key")]
    public static partial void RetrievingMappingApiKeySuccess(this ILogger logger, string apiKey);

    /// <summary>
    /// {EncryptedApiKey} is filled from the encryptedApiKey parameter, so the still-encrypted text
    /// appears in the log.
    /// </summary>
    [LoggerMessage(EventId = 504, Level = LogLevel.Error,
        Message = "Error decrypting Mapping API Key {EncryptedApiKey}")]
    public static partial void DecryptingMappingApiKeyFailed(this ILogger logger, string encryptedApiKey, Exception e);
}
