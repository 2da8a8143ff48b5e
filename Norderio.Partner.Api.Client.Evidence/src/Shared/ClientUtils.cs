using System;
using System.Collections.Generic;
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
            // Only the platform's own separators are looked for, so on Linux "a\\b.gif" keeps its
            // backslash. Example: "../../sun.gif" has its last '/' at 5 and yields "sun.gif".
            int pos = filename.LastIndexOfAny(new[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar });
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

            // IsJsonMime compares the media type regardless of parameters, so
            // "application/json; charset=utf-8" is picked over others.
            foreach (string contentType in contentTypes)
            {
                if (IsJsonMime(contentType))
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

        /// <summary>
        /// Check if the given MIME is a JSON MIME.
        /// JSON MIME examples:
        ///    application/json
        ///    application/json; charset=UTF8
        ///    APPLICATION/JSON
        ///    application/vnd.company+json
        /// </summary>
        /// <param name="mime">MIME</param>
        /// <returns>Returns True if MIME type is json.</returns>
        public static bool IsJsonMime(string mime)
        {
            if (string.IsNullOrWhiteSpace(mime)) return false;

            return JsonRegex.IsMatch(mime) || mime.Equals("application/json-patch+json");
        }

        private static readonly System.Text.RegularExpressions.Regex JsonRegex = new System.Text.RegularExpressions.Regex("(?i)^(application/json|[^;/ \t]+/[^;/ \t]+[+]json)[ \t]*(;.*)?$");

        /// <summary>
        /// If parameter is DateTime, output in a formatted string (default ISO 8601), customizable with Configuration.DateTime.
        /// If parameter is a list, join the list with ",".
        /// Otherwise just return the string.
        /// </summary>
        /// <param name="obj">The parameter (header, path, query, form).</param>
        /// <param name="configuration">An optional configuration instance, providing formatting options used in processing.</param>
        /// <returns>Formatted string.</returns>
        public static string ParameterToString(object obj, IReadableConfiguration configuration = null)
        {
            if (obj is DateTime dateTime)
                return dateTime.ToString((configuration ?? GlobalConfiguration.Instance).DateTimeFormat ?? Configuration.ISO8601_DATETIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            if (obj is DateTimeOffset dateTimeOffset)
                return dateTimeOffset.ToString((configuration ?? GlobalConfiguration.Instance).DateTimeFormat ?? Configuration.ISO8601_DATETIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            if (obj is DateOnly dateOnly)
                return dateOnly.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            if (obj is bool boolean)
                return boolean ? "true" : "false";
            if (obj is Enum enumValue)
            {
                var member = enumValue.GetType().GetField(enumValue.ToString());
                var enumMember = member == null ? null : (System.Runtime.Serialization.EnumMemberAttribute)Attribute.GetCustomAttribute(member, typeof(System.Runtime.Serialization.EnumMemberAttribute));
                return enumMember?.Value ?? enumValue.ToString();
            }
            if (obj is string text)
                return text;
            if (obj is System.Collections.ICollection collection)
            {
                List<string> entries = new List<string>();
                foreach (var entry in collection)
                    entries.Add(ParameterToString(entry, configuration));
                return string.Join(",", entries);
            }

            return Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Convert params to key/value pairs.
        /// Use collectionFormat to properly format lists and collections.
        /// </summary>
        /// <param name="collectionFormat">The swagger-supported collection format, one of: csv, tsv, ssv, pipes, multi</param>
        /// <param name="name">Key name.</param>
        /// <param name="value">Value object.</param>
        /// <returns>A key and its values.</returns>
        public static KeyValuePair<string, List<string>> ParameterToMultiMap(string collectionFormat, string name, object value)
        {
            var values = new List<string>();

            if (value is System.Collections.ICollection collection && !(value is string) && collectionFormat == "multi")
            {
                foreach (var item in collection)
                    values.Add(ParameterToString(item));
            }
            else
            {
                values.Add(ParameterToString(value));
            }

            return new KeyValuePair<string, List<string>>(name, values);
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
