/*
 * Validation attribute that passes null or blank values and otherwise requires the value's string
 * form to parse as a double under the current culture. NumberStyles.Float allows sign, decimal
 * point and exponent but no thousands separator, so under en-US "1e3" passes and "1,000" fails.
 */
using INPUT.Properties;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace INPUT.ComponentModel.Validation
{
    /// <summary>
    /// Validates that a string can be parsed to a double
    /// </summary>
    public class DoubleValidationAttribute : ValidationAttribute
    {
        public DoubleValidationAttribute() : base()
        {
            ErrorMessageResourceName = nameof(Resources.Validation_Double);
            ErrorMessageResourceType = typeof(Resources);
        }

        public override bool IsValid(object? value)
        {
            var valueAsString = value?.ToString();

            return string.IsNullOrWhiteSpace(valueAsString) ||
                double.TryParse(valueAsString, NumberStyles.Float, CultureInfo.CurrentCulture, out var _);
        }
    }
}
