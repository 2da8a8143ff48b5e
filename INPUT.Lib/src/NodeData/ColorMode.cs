/*
 * Color mode choices; each member is labelled through a localization key rather than a
 * Description.
 */
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.Lib.NodeData;

public enum ColorMode
{
    [Localization (LocalizationKey.ColorMode_BlackAndWhite_Enum_Text)]
    BlackAndWhite,

    [Localization (LocalizationKey.ColorMode_Colorized_Enum_Text)]
    Colorized
}
