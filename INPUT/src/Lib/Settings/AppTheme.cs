/*
 * Theme choices, each tied through its Localization attribute to the key for its display text.
 */
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.Lib.Settings;

public enum AppTheme
{
    [Localization(LocalizationKey.AppTheme_SystemDefault_Text)]
    SystemDefault,

    [Localization(LocalizationKey.AppTheme_Light_Text)]
    Light,

    [Localization(LocalizationKey.AppTheme_Dark_Text)]
    Dark,
}
