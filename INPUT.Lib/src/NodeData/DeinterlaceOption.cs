/*
 * A single deinterlace choice, Default, labelled through a localization key.
 */
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.Lib.NodeData;

public enum DeinterlaceOption
{
    [Localization (LocalizationKey.DeinterlaceOptions_Default_Enum_Text)]
    Default
}
