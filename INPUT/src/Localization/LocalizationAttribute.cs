/*
 * An attribute that pairs an application localization key with format arguments for the localized
 * text it names.
 */
using INPUT.Properties;

namespace INPUT.Localization;

[AttributeUsage(AttributeTargets.All)]
public class LocalizationAttribute(LocalizationKey localizationKey, params object[] args) : Attribute
{
    public LocalizationKey LocalizationKey
    {
        get;
    } = localizationKey;

    public object[] Arguments
    {
        get;
        set;
    } = args;
}
