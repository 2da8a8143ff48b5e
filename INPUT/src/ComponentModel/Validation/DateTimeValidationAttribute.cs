/*
 * Validation attribute that accepts null, blank, any text containing an underscore, or text
 * DateTime parses under the current culture. Failures report the localized Validation_DateTime
 * resource message.
 */
using INPUT.Properties;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace INPUT.ComponentModel.Validation
{
    /// <summary>
    /// Validates that a string is a valid DateTime.
    /// </summary>
    internal class DateTimeValidationAttribute : ValidationAttribute
    {
        public DateTimeValidationAttribute() : base()
        {
            ErrorMessageResourceType = typeof(Resources);
            ErrorMessageResourceName = nameof(Resources.Validation_DateTime);
        }

        public override bool IsValid(object? value)
        {
            var valueAsString = value?.ToString();

            if (!string.IsNullOrWhiteSpace(valueAsString))
            {
                // An underscore short-circuits to valid without parsing, so "1_" passes even
                // though it is not a date.
                if (valueAsString.Contains('_', StringComparison.Ordinal))
                {
                    return true;
                }

                // The culture decides field order, so "13/01/2020" fails under en-US but passes
                // under en-GB.
                if (!DateTime.TryParse(valueAsString, CultureInfo.CurrentCulture, DateTimeStyles.None, out _))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
