/*
 * Validation attribute that passes null, blank, or text that parses as an int or a double. The
 * overloads without a culture argument use the current culture and their default number styles.
 */
using INPUT.Properties;
using System.ComponentModel.DataAnnotations;

namespace INPUT.ComponentModel.Validation
{
    /// <summary>
    /// Tests if a string is numeric and if not shows a warning
    /// </summary>
    public class NonNumericWarningValidationAttribute : ValidationAttribute
    {
        public NonNumericWarningValidationAttribute() : base()
        {
            ErrorMessageResourceType = typeof(Resources);
            ErrorMessageResourceName = nameof(Resources.Validation_Numeric);
        }

        public override bool IsValid(object? value)
        {
            var valueAsString = value?.ToString();

            // The default double style includes thousands separators, so under en-US "1,000"
            // passes here although DoubleValidationAttribute rejects it.
            return string.IsNullOrWhiteSpace(valueAsString) ||
                int.TryParse(valueAsString, out var _) ||
                double.TryParse(valueAsString, out var _);
        }
    }
}
