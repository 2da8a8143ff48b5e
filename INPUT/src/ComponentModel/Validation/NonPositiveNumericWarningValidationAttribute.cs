using INPUT.Properties;
using System.ComponentModel.DataAnnotations;

namespace INPUT.ComponentModel.Validation
{
    /// <summary>
    /// Passes blank strings and strings holding a number greater than zero.
    /// </summary>
    public class NonPositiveNumericWarningValidationAttribute : ValidationAttribute
    {
        public NonPositiveNumericWarningValidationAttribute() : base()
        {
            ErrorMessageResourceType = typeof(Resources);
            ErrorMessageResourceName = nameof(Resources.Validation_NonPositiveNumber);
        }

        /// <summary>
        /// Only string values are examined. Any other type, including null and boxed numbers, fails
        /// validation.
        /// </summary>
        public override bool IsValid(object? value)
        {
            var asString = value as string;
            if (asString is not null)
            {
                // check to see if we start out with a valid non-numeric
                // scenario, such as an empty string or a space. In that case
                // just return true so nothing else runs.
                if (string.IsNullOrWhiteSpace(asString))
                {
                    return true;
                }

                // now once we are fairly sure we have something to start with
                // we can check to see if it is a number
                if (int.TryParse(asString, out var parsedIntValue))
                {
                    // Zero and negatives fail here without falling through to the double parse.
                    return parsedIntValue > 0;
                }

                // Reached for decimals and for whole numbers too large for Int32, e.g. "0.5"
                // passes and "-0.5" fails.
                if (double.TryParse(asString, out var parsedDoubleValue))
                {
                    return parsedDoubleValue > 0;
                }
            }

            // we didn't have a number at all. We have to return false
            // because we sure didn't get something that is positive.
            return false;
        }
    }
}
