/*
 * Lists length units with localized labels; Unknown, the zero default, has no label attribute.
 */
using INPUT.Properties;

namespace INPUT.Models;

public enum Unit
{
    Unknown,

    [Localization.Localization(LocalizationKey.Units_Inches_Text)]
    Inches,

    [Localization.Localization(LocalizationKey.Units_Feet_Text)]
    Feet,

    [Localization.Localization(LocalizationKey.Units_Meters_Text)]
    Meters,
}
