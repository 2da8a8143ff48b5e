/*
 * The frame types that can be selected: all frames, or only I, P or B frames. Each has a localized
 * label, and the values 0 to 3 are explicit.
 */
using INPUT.Localization;
using INPUT.Properties;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes;

public enum SelectFrameType
{
    [Localization(LocalizationKey.SelectFrameType_AllFrames_Text)]
    AllFrames = 0,

    [Localization(LocalizationKey.SelectFrameType_IFrames_Text)]
    IFrames = 1,

    [Localization(LocalizationKey.SelectFrameType_PFrames_Text)]
    PFrames = 2,

    [Localization(LocalizationKey.SelectFrameType_BFrames_Text)]
    BFrames = 3
}
