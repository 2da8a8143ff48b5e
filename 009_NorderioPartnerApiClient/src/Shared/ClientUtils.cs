using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// Utility functions shared by any provided client
    /// </summary>
    public partial class ClientUtils
    {
        /// <summary>
        /// The JsonSerializerOptionsProvider
        /// </summary>
        public static IJsonSerializerOptionsProvider JsonSerializerOptions { get; set; } = new JsonSerializerOptionsProvider();

        /// <summary>
        /// Sanitize filename by removing path.
        /// e.g. ../../sun.gif becomes sun.gif
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>The sanitized filename</returns>
        public static string SanitizeFilename(string filename)
        {
            // Only the platform's own separator is looked for, so on Linux "a\\b.gif" keeps its
            // backslash. Example: "../../sun.gif" has its last '/' at 5 and yields "sun.gif".
            int pos = filename.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if (pos >= 0)
            {
                return filename.Substring(pos + 1);
            }

            return filename;
        }

        /// <summary>
        /// Select the Content-Type header's value from the given content-type array:
        /// if JSON type exists in the given array, use it;
        /// otherwise use the first one defined in 'consumes'
        /// </summary>
        /// <param name="contentTypes">The Content-Type array to select from</param>
        /// <returns>The Content-Type header to use.</returns>
        public static string SelectHeaderContentType(string[] contentTypes)
        {
            // An empty list means the request has no body, so no Content-Type header is sent.
            if (contentTypes.Length == 0)
            {
                return null;
            }

            // ContentType.Match compares the media type regardless of parameters, so
            // "application/json; charset=utf-8" is picked over others.
            var jsonMime = new System.Net.Mime.ContentType("application/json");
            foreach (string contentType in contentTypes)
            {
                if (jsonMime.Match(contentType))
                {
                    return contentType;
                }
            }

            return contentTypes[0];  // use the first content type specified in 'consumes'
        }

        /// <summary>
        /// Select the Accept header's value from the given accepts array:
        /// if JSON exists in the given array, use it;
        /// otherwise use all of them (joining into a string)
        /// </summary>
        /// <param name="accepts">The accepts array to select from</param>
        /// <returns>The Accept header to use.</returns>
        public static string SelectHeaderAccept(string[] accepts)
        {
            // Null tells the caller to leave the Accept header out.
            if (accepts.Length == 0)
            {
                return null;
            }

            foreach (var accept in accepts)
            {
                if (MultipartDetector.AppliesTo(accept))
                {
                    // HttpClient will automatically set the correct multipart form data
                    // accept header with the correct boundary.
                    // We return null here so the configured headers doesn't specify a wrong
                    // multipart boundary. The actual header is set during execution.
                    return null;
                }
            }

            // Example: {"text/plain","APPLICATION/JSON"} yields "application/json";
            // {"text/plain","text/csv"} yields "text/plain,text/csv".
            if (accepts.Contains("application/json", StringComparer.OrdinalIgnoreCase))
            {
                return "application/json";
            }

            return string.Join(",", accepts);
        }

        private sealed class MultipartDetector
        {
            public static bool AppliesTo(string input)
            {
                // A null entry counts as not multipart instead of throwing.
                return input?.Contains("multipart/", StringComparison.OrdinalIgnoreCase) == true;
            }
        }
    }
}
