/*
 * Checks a Metadata value for the configured keys whose entries are null or blank text. It reports
 * those keys by category display name in one localized message. A present non-string value counts
 * as filled. Both services are resolved from Locator once, when the class is first initialized.
 */
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Properties;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace INPUT.ComponentModel.Validation
{
    public class RequiredMetadataAttribute : ValidationAttribute
    {
        private string[] Keys { get; }

        /// <summary>
        /// Static initializers run on first use of the type, so Locator must be able to supply
        /// these services before any validation happens.
        /// </summary>
        private static INodeMetadataCategoriesProvider CategoryProvider { get; } = Locator.GetRequiredService<INodeMetadataCategoriesProvider>();

        private static ILocalizer Localizer { get; } = Locator.GetRequiredService<ILocalizer>();

        public RequiredMetadataAttribute(params string[] keys)
        {
            Keys = keys;
        }

        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            var metadata = value as Lib.NodeData.Metadata;

            if (metadata is null)
            {
                // Anything that is not Metadata, including null, is treated as misuse and throws
                // rather than returning a validation failure.
                throw new InvalidOperationException();
            }

            var missingRequired = Keys
                .Where(key =>
                {
                    var value = metadata.Get<object>(key);
                    if (value is null)
                    {
                        return true;
                    }
                    else if (value is string asString)
                    {
                        return string.IsNullOrWhiteSpace(asString);
                    }
                    return false;
                })
                .ToArray();

            IEnumerable<string> GetDisplayNames(string[] keys)
            {
                // Names come from the current categories, so a missing key without a matching
                // category is left out of the message. The names follow category order, not Keys
                // order.
                return CategoryProvider.GetCurrentCategories()
                    .Where(c => keys.Contains(c.MetadataKey))
                    .Select(c => c.DisplayName);
            }

            // With Keys "a" and "b" where only "b" is blank, the localized template is filled with
            // b's display name. With none missing, Success is returned.
            return
                missingRequired.Any() ?
                new ValidationResult(string.Format(CultureInfo.CurrentCulture, Localizer.GetString(LocalizationKey.Validation_RequiredFields), string.Join(", ", GetDisplayNames(missingRequired)))) :
                ValidationResult.Success;
        }
    }
}
