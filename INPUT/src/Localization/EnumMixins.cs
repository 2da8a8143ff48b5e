/*
 * Turns an enum value into display text: the application's localization key is tried first, then
 * the library's, then the value's description. Each key comes from the value's localization
 * attribute or, failing that, from a key named after the enum type and member.
 */
using INPUT.Lib.Extensions;
using INPUT.Properties;

namespace INPUT.Localization;

public static class EnumMixins
{
    public static string GetLocalizedDisplayName(this Enum value, ILocalizer stringLocalizer)
    {
        ArgumentNullException.ThrowIfNull(value);
        var (localizationKey, arguments) = value.GetKey<LocalizationKey, LocalizationAttribute>(x => (x.LocalizationKey, x.Arguments));
        if (localizationKey.IsValid())
        {
            return stringLocalizer.GetString(localizationKey.Value, arguments);
        }

        var (coreLocalizationKey, coreArguments) = value.GetKey<Lib.Properties.LocalizationKey, Lib.Localization.LocalizationAttribute>(x => (x.LocalizationKey, x.Arguments));
        if (coreLocalizationKey.IsValid())
        {
            return stringLocalizer.GetString(coreLocalizationKey.Value, coreArguments);
        }

        return value.GetDescription();
    }

    private static (TKey?, object[]) GetKey<TKey, TAttribute>(this Enum value, Func<TAttribute, (TKey?, object[])> accessor) where TKey : struct, Enum where TAttribute : Attribute
    {
        var (localizationKey, arguments) = Lib.Extensions.EnumMixins.GetEnumAttributeValue(value, accessor);
        // A default key counts as absent, so the naming convention below gets a chance.
        if (localizationKey.HasValue && !localizationKey.Value.Equals(default(TKey)))
        {
            return (localizationKey, arguments);
        }

        // Convention fallback: Color.Red would match a key member named Color_Red. Such keys carry
        // no format arguments, so any attribute arguments are dropped.
        if (Enum.TryParse(typeof(TKey), $"{value.GetType().Name}_{value}", out var result) && result is TKey key)
        {
            arguments = [];
            localizationKey = key;
        }

        return (localizationKey, arguments);
    }
}
