using System.Collections.Generic;

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Represents a readable-only configuration contract.
/// </summary>
public interface IReadableConfiguration
{
    /// <summary>
    /// Gets the access token.
    /// </summary>
    string AccessToken { get; }

    /// <summary>
    /// Gets the API key.
    /// </summary>
    IDictionary<string, string> ApiKey { get; }

    /// <summary>
    /// Gets the API key prefix.
    /// </summary>
    IDictionary<string, string> ApiKeyPrefix { get; }

    /// <summary>
    /// Gets the base path.
    /// </summary>
    string BasePath { get; }

    /// <summary>
    /// Gets the date time format.
    /// </summary>
    string DateTimeFormat { get; }

    /// <summary>
    /// Gets the default headers.
    /// </summary>
    IDictionary<string, string> DefaultHeaders { get; }

    /// <summary>
    /// Gets the password.
    /// </summary>
    string Password { get; }

    /// <summary>
    /// Gets the temp folder path.
    /// </summary>
    string TempFolderPath { get; }

    /// <summary>
    /// Gets the username.
    /// </summary>
    string Username { get; }
}
