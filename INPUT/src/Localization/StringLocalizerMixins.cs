using System.Globalization;
using INPUT.Properties;

namespace INPUT.Localization;

public static class StringLocalizerMixins
{
    extension(ILocalizer localizer)
    {
        // Formats with the current culture, so numbers and dates in arguments follow the UI
        // language.
        public string GetString(LocalizationKey key, params object[] args) => string.Format(CultureInfo.CurrentCulture, localizer.GetString(key), args);
        // Library keys go to the GetString that ILocalizer inherits from the library interface.
        public string GetString(Lib.Properties.LocalizationKey key, params object[] args) => string.Format(CultureInfo.CurrentCulture, localizer.GetString(key), args);
    }
}
