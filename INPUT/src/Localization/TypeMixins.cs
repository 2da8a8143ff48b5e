/*
 * Gives a type's display text: the application key from its localization attribute is tried first,
 * then the library's key lookup for the type, then the type's description. The localizer defaults
 * to the one from the service locator.
 */
using System.Reflection;
using INPUT.Lib.Extensions;
using INPUT.Properties;

namespace INPUT.Localization;

public static class TypeMixins
{
    extension(Type type)
    {
        public string GetLocalizedDisplayName(ILocalizer? stringLocalizer = null)
        {
            // Resolved on each call when no localizer is passed in.
            stringLocalizer ??= Lib.Locator.GetRequiredService<ILocalizer>();
            var localizationKey = type.GetLocalization();
            if (localizationKey.IsValid())
            {
                return stringLocalizer.GetString(localizationKey.Value);
            }

            var coreLocalizationKey = Lib.Extensions.TypeMixins.GetLocalization(type);
            if (coreLocalizationKey.IsValid())
            {
                return stringLocalizer.GetString(coreLocalizationKey.Value);
            }

            return type.GetDescription();
        }

        public LocalizationKey? GetLocalization()
        {
            ArgumentNullException.ThrowIfNull(type);
            var localizationAttribute = type.GetCustomAttribute<LocalizationAttribute>();
            if (localizationAttribute != null)
            {
                // This can be the default key; callers reject it through IsValid.
                return localizationAttribute.LocalizationKey;
            }

            return null;
        }
    }
}
