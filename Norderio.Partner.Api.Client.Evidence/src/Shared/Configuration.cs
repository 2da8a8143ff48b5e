using System;
using System.Collections.Generic;
using System.Linq;

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Represents a set of configuration settings
/// </summary>
public partial class Configuration : IReadableConfiguration
{
    /// <summary>
    /// Identifier for ISO 8601 DateTime Format
    /// </summary>
    public const string ISO8601_DATETIME_FORMAT = "o";

    /// <summary>
    /// Default creation of exceptions for a given method name and response object
    /// </summary>
    public static readonly ExceptionFactory DefaultExceptionFactory = (methodName, response) =>
    {
        int status = (int)response.StatusCode;
        if (status >= 400)
        {
            return new ApiException(status, string.Format("Error calling {0}: {1}", methodName, response.ReasonPhrase));
        }
        return null;
    };

    /// <summary>
    /// Initializes a new instance of the <see cref="Configuration" /> class
    /// </summary>
    public Configuration()
    {
        BasePath = "http://localhost";
        DefaultHeaders = new Dictionary<string, string>();
        ApiKey = new Dictionary<string, string>();
        ApiKeyPrefix = new Dictionary<string, string>();
    }

    /// <summary>
    /// Gets or sets the base path for API access.
    /// </summary>
    public virtual string BasePath { get; set; }

    /// <summary>
    /// Gets or sets the default header.
    /// </summary>
    public virtual IDictionary<string, string> DefaultHeaders { get; set; }

    /// <summary>
    /// Gets or sets the username (HTTP basic authentication).
    /// </summary>
    public virtual string Username { get; set; }

    /// <summary>
    /// Gets or sets the password (HTTP basic authentication).
    /// </summary>
    public virtual string Password { get; set; }

    /// <summary>
    /// Gets or sets the access token for OAuth.
    /// </summary>
    public virtual string AccessToken { get; set; }

    /// <summary>
    /// Gets or sets the temporary folder path to store the files downloaded from the server.
    /// </summary>
    public virtual string TempFolderPath { get; set; }

    /// <summary>
    /// Gets or sets the date time format used when serializing in the ApiClient
    /// </summary>
    public virtual string DateTimeFormat { get; set; } = ISO8601_DATETIME_FORMAT;

    /// <summary>
    /// Gets or sets the API key based on the authentication name.
    /// </summary>
    public virtual IDictionary<string, string> ApiKey { get; set; }

    /// <summary>
    /// Gets or sets the prefix (e.g. Token) of the API key based on the authentication name.
    /// </summary>
    public virtual IDictionary<string, string> ApiKeyPrefix { get; set; }

    /// <summary>
    /// Merge configurations.
    /// </summary>
    /// <param name="first">First configuration.</param>
    /// <param name="second">Second configuration.</param>
    /// <return>Merged configuration.</return>
    public static IReadableConfiguration MergeConfigurations(IReadableConfiguration first, IReadableConfiguration second)
    {
        if (second == null) return first ?? new Configuration();

        Dictionary<string, string> apiKey = first?.ApiKey?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value) ?? new Dictionary<string, string>();
        Dictionary<string, string> apiKeyPrefix = first?.ApiKeyPrefix?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value) ?? new Dictionary<string, string>();
        Dictionary<string, string> defaultHeaders = first?.DefaultHeaders?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value) ?? new Dictionary<string, string>();

        foreach (var kvp in second.ApiKey ?? new Dictionary<string, string>()) apiKey[kvp.Key] = kvp.Value;
        foreach (var kvp in second.ApiKeyPrefix ?? new Dictionary<string, string>()) apiKeyPrefix[kvp.Key] = kvp.Value;
        foreach (var kvp in second.DefaultHeaders ?? new Dictionary<string, string>()) defaultHeaders[kvp.Key] = kvp.Value;

        var config = new Configuration
        {
            ApiKey = apiKey,
            ApiKeyPrefix = apiKeyPrefix,
            DefaultHeaders = defaultHeaders,
            BasePath = second.BasePath ?? first?.BasePath ?? new Configuration().BasePath,
            Username = second.Username ?? first?.Username,
            Password = second.Password ?? first?.Password,
            AccessToken = second.AccessToken ?? first?.AccessToken,
            TempFolderPath = second.TempFolderPath ?? first?.TempFolderPath,
            DateTimeFormat = second.DateTimeFormat ?? first?.DateTimeFormat ?? ISO8601_DATETIME_FORMAT,
        };
        return config;
    }
}
