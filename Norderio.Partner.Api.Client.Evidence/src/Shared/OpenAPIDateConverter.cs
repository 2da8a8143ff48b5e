using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// Formatter for 'date' openapi formats ss defined by full-date - RFC3339
    /// see https://github.com/OAI/OpenAPI-Specification/blob/master/versions/3.0.0.md#data-types
    /// </summary>
    public class OpenAPIDateConverter : IsoDateTimeConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenAPIDateConverter" /> class.
        /// </summary>
        public OpenAPIDateConverter()
        {
            // full-date   = date-fullyear "-" date-month "-" date-mday
            DateTimeFormat = "yyyy-MM-dd";
        }
    }

    /// <summary>
    /// Formatter for 'date-time' openapi formats (ISO 8601).
    /// </summary>
    public class DateTimeConverter : IsoDateTimeConverter
    {
    }

    /// <summary>
    /// Formatter for 'date' openapi formats (full-date).
    /// </summary>
    public class DateOnlyConverter : OpenAPIDateConverter
    {
    }
}
