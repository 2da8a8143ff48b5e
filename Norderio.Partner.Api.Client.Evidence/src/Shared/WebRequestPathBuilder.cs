using System;
using System.Text;
using System.IO;

namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// Constructs a URL path
    /// </summary>
    public partial class WebRequestPathBuilder
    {
        private StringBuilder _path;
        private string _resourcePath;

        /// <summary>
        /// Constructs a Web Request Path
        /// </summary>
        /// <param name="resourcePath">A URL that may have template values in it</param>
        public WebRequestPathBuilder(string resourcePath)
        {
            // The template is kept and rewritten in place, so each WithPathParameter call acts on
            // the result of the earlier ones.
            _resourcePath = resourcePath;
            _path = new StringBuilder();
        }

        /// <summary>
        /// Replaces all instances of parameters in curly brackets in the resourcePath with the value bound to the key
        /// </summary>
        /// <param name="key">A curly bracket identifier, e.g. /base/{key}/</param>
        /// <param name="value">The value to replace all instances of key in resourcePath with</param>
        /// <returns>An instance of WebRequestPathBuilder</returns>
        public WebRequestPathBuilder WithPathParameter(string key, string value)
        {
            // Builds "{key}" from the key. Example: key "agencyId" and value "42" turn
            // "/a/{agencyId}/b" into "/a/42/b"; the value is not URL-encoded.
            string keyToken = $"{'{'}{key}{'}'}";
            _resourcePath = _resourcePath.Replace(keyToken, value);
            return this;
        }

        /// <summary>
        /// Returns a templated URL as a string
        /// </summary>
        /// <returns>A templated URL as a string</returns>
        public string Build()
        {
            // Placeholders never bound stay in the returned string unchanged.
            return _resourcePath;
        }
    }
}
