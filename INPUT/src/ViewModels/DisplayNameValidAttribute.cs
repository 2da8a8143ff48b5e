using INPUT.Extensions;
using INPUT.Lib.Extensions;
using System.ComponentModel.DataAnnotations;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Dialogs.Settings;

namespace INPUT.ViewModels
{
    /// <summary>
    /// Validates that a value is not null or empty, trims out leading and trailing white space before making a validity check.
    /// </summary>
    public class DisplayNameValidAttribute : ValidationAttribute
    {
        public DisplayNameValidAttribute()
        {
            // The error text comes from the resource entry, so it follows the UI culture.
            this.ErrorMessageResourceType = typeof(Properties.Resources);
            this.ErrorMessageResourceName = nameof(Properties.Resources.Warning_DisplayName_Invalid);
        }

        /// <summary>
        /// Determines whether the specified value of the object is valid.
        /// </summary>
        /// <param name="value">The value of the object to validate.</param>
        /// <param name="validationContext">An object that contains information about the validation request.</param>
        /// <returns>
        /// true if the specified value is valid; otherwise, false.
        /// </returns>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // A Metadata value passes when its default display text has something other than white
            // space.
            if (value is Metadata metadata && !string.IsNullOrWhiteSpace(metadata.GetDefaultDisplay()))
            {
                return ValidationResult.Success;
            }

            // Other values only pass when validating a FileGroupNodeSettingsViewModel and their
            // string form is not blank; on any other object even a filled-in string fails.
            if (validationContext.ObjectInstance is FileGroupNodeSettingsViewModel && value != null && !string.IsNullOrWhiteSpace(value.ToString()))
            {
                return ValidationResult.Success;
            }

            return new ValidationResult(ErrorMessageString);
        }
    }
}
