/*
 * Frame selection choices with localized labels; three of them also carry a filter expression that
 * tests the picture type.
 */
using INPUT.Common.ComponentModel;
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.Lib.NodeData;

public enum SelectFrameType
{
    [Localization(LocalizationKey.SelectFrameType_AllFrames_Enum_Text)]
    AllFrames = 0,

    /// <summary>
    /// The C# text yields eq(pict_type\,I); the backslash keeps the filter parser from reading the
    /// comma as a separator.
    /// </summary>
    [Localization(LocalizationKey.SelectFrameType_IFrames_Enum_Text)]
    [Value("eq(pict_type\\,I)")]
    IFrames = 1,

    [Localization(LocalizationKey.SelectFrameType_PFrames_Enum_Text)]
    [Value("eq(pict_type\\,P)")]
    PFrames = 2,

    [Localization(LocalizationKey.SelectFrameType_BFrames_Enum_Text)]
    [Value("eq(pict_type\\,B)")]
    BFrames = 3,
}
