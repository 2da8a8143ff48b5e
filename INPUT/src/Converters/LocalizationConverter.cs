/*
 * Resolves a bound value to display text through the localizer, which is fetched from Locator on
 * each access. ConvertImpl tries these in order: a string naming a LocalizationKey, then an enum's
 * display name, then a localization key found for the value's type by two TypeMixins lookups. If
 * none applies, the value passes through unchanged. Convert then uppercases string results in the
 * binding culture when Uppercase is set.
 */
using System.Globalization;
using System.Windows;
using INPUT.Common.Extensions;
using INPUT.Lib;
using INPUT.Localization;
using INPUT.Lib.Extensions;
using INPUT.Properties;
using ILib = INPUT.Lib.Properties.ILocalizer;

namespace INPUT.Converters;

public class LocalizationConverter : MarkupValueConverter
{
    private static INPUT.Properties.ILocalizer StringLocalizer =>
        Locator.GetRequiredService<INPUT.Properties.ILocalizer>();

    public bool Uppercase { get; set; }

    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Only string results are uppercased. Other objects pass through, and null stays null.
        return ConvertImpl(value) switch
        {
            string str => Uppercase ? str.ToUpper(culture) : str,
            object obj => obj,
            _ => null,
        };
    }

    private object ConvertImpl(object? value)
    {
        // Enum.TryParse also accepts numeric text, so "3" counts as a key too. The Empty key
        // returns the original text instead of a lookup. A string that is not a key falls through
        // to the type checks.
        if (value is string stringValue &&
            Enum.TryParse(stringValue, out LocalizationKey key))
        {
            return key == LocalizationKey.Empty
                ? stringValue
                : StringLocalizer.GetString(key);
        }

        // Handle Enumerations
        if (value is Enum enumValue)
        {
            return enumValue.GetLocalizedDisplayName(StringLocalizer);
        }

        // Handle LocalizedTypeAttributes
        var valueType = value as Type ?? value?.GetType();
        if (valueType is null)
        {
            return value;
        }

        var typeKeyProp1 = INPUT.Localization.TypeMixins.GetLocalization(valueType);
        if (typeKeyProp1.IsValid())
        {
            return StringLocalizer.GetString(typeKeyProp1.Value);
        }

        // This second lookup runs only when the first key is not valid. If neither key is valid,
        // the value is returned unchanged.
        var typeKeyProp2 = INPUT.Lib.Extensions.TypeMixins.GetLocalization(valueType);
        if (typeKeyProp2.IsValid())
        {
            return StringLocalizer.GetString(typeKeyProp2.Value);
        }

        return value;
    }
}
