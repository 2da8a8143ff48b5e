/*
 * Validation attribute that accepts null, blank, any text containing an underscore, or text
 * TimeSpan parses under the current culture. Failures report the localized Validation_TimeSpan
 * resource message.
 */
using INPUT.Properties;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace INPUT.ComponentModel.Validation
{
    /// <summary>
    /// Validates that a string is a valid TimeSpan.
    /// </summary>
    internal class TimeSpanValidationAttribute : ValidationAttribute
    {
        public TimeSpanValidationAttribute() : base()
        {
            ErrorMessageResourceType = typeof(Resources);
            ErrorMessageResourceName = nameof(Resources.Validation_TimeSpan);
        }

        public override bool IsValid(object? value)
        {
            var valueAsString = value?.ToString();

            if (!string.IsNullOrWhiteSpace(valueAsString))
            {
                // An underscore short-circuits to valid without parsing, so "1_" passes.
                if (valueAsString.Contains('_', StringComparison.Ordinal))
                {
                    return true;
                }

                // "1:30" parses as one hour thirty minutes and "5" as five days. The culture
                // affects the fractional-seconds separator.
                if (!TimeSpan.TryParse(valueAsString, CultureInfo.CurrentCulture, out _))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
