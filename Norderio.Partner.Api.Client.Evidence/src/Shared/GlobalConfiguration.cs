using System.Collections.Generic;

namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// provides a compiled version of the IReadableConfiguration
    /// </summary>
    public partial class GlobalConfiguration : IReadableConfiguration
    {
        /// <summary>
        /// Gets the global configuration instance.
        /// </summary>
        public static IReadableConfiguration Instance { get; set; } = new GlobalConfiguration();

        /// <summary>
        /// Gets the base path.
        /// </summary>
        public string BasePath => null;

        /// <summary>
        /// Gets the date time format.
        /// </summary>
        public string DateTimeFormat => null;

        /// <summary>
        /// Gets the default headers.
        /// </summary>
        public IDictionary<string, string> DefaultHeaders => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalConfiguration" /> class
        /// </summary>
        public GlobalConfiguration() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalConfiguration" /> class
        /// using Configuration object
        /// </summary>
        public GlobalConfiguration(IReadableConfiguration configuration) { }

        /// <summary>
        /// Gets the API key.
        /// </summary>
        /// <value>API key.</value>
        public IDictionary<string, string> ApiKey => null;

        /// <summary>
        /// Gets the API key prefix.
        /// </summary>
        /// <value>API key prefix.</value>
        public IDictionary<string, string> ApiKeyPrefix => null;

        /// <summary>
        /// Gets or sets the username (HTTP basic authentication).
        /// </summary>
        /// <value>The username.</value>
        public string Username => null;

        /// <summary>
        /// Gets or sets the password (HTTP basic authentication).
        /// </summary>
        /// <value>The password.</value>
        public string Password => null;

        /// <summary>
        /// Gets or sets the access token for OAuth.
        /// </summary>
        /// <value>The access token.</value>
        public string AccessToken => null;

        /// <summary>
        /// Gets or sets the temporary folder path to store the files downloaded from the server.
        /// </summary>
        /// <value>Folder path.</value>
        public string TempFolderPath => null;

        /// <summary>
        /// Gets the error message (HTML-encoded string) for the last HTTP response.
        /// </summary>
        /// <value>Error message (HTML-encoded string).</value>
        public string HtmlEncodedErrorMessage => null;
    }
}
