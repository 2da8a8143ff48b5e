/*
 * Validation attribute that passes null or blank values and otherwise requires an int parse under
 * the current culture. NumberStyles.Integer permits only surrounding whitespace and a leading
 * sign, so "1.0", "1,000" and values beyond Int32 range fail.
 */
using INPUT.Properties;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace INPUT.ComponentModel.Validation
{
    /// <summary>
    /// Validates that a string can be parsed to an integer.
    /// </summary>
    public class IntegerValidationAttribute : ValidationAttribute
    {
        public IntegerValidationAttribute() : base()
        {
            ErrorMessageResourceType = typeof(Resources);
            ErrorMessageResourceName = nameof(Resources.Validation_Integer);
        }

        public override bool IsValid(object? value)
        {
            var valueAsString = value?.ToString();

            return string.IsNullOrWhiteSpace(valueAsString) ||
                int.TryParse(valueAsString, NumberStyles.Integer, CultureInfo.CurrentCulture, out var _);
        }
    }
}
