/*
 * Audio and video transcode choices with display descriptions. Some members also carry localized
 * labels, while codec members such as Acc, whose description is aac, carry only a description.
 * Both enums begin with SameAsInput at 0 and Uncompressed at 1, and both end with a remove option.
 */
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;
using System.ComponentModel;

namespace INPUT.ViewModels.Nodes;

/// <summary>
/// Audio values run from 0 to 7 with no gaps, and RemoveAudio is 7.
/// </summary>
public enum TranscodeAudio
{
    [Localization(LocalizationKey.TranscodeAudio_SameAsInput_Text)]
    [Description("Same as input")]
    SameAsInput = 0,

    [Localization(LocalizationKey.TranscodeAudio_Uncompressed_Text)]
    [Description("Uncompressed")]
    Uncompressed = 1,

    [Description("aac")]
    Acc = 2,

    [Description("ac3")]
    Ac3 = 3,

    [Description("mp3")]
    Mp3 = 4,

    [Description("mp2")]
    Mp2 = 5,

    [Description("wmav2")]
    Wmav2 = 6,

    [Localization(LocalizationKey.TranscodeAudio_RemoveAudio_Text)]
    [Description("Remove audio")]
    RemoveAudio = 7
}

/// <summary>
/// Video values run from 0 to 6 with no gaps, and RemoveVideo is 6.
/// </summary>
public enum TranscodeVideo
{
    [Localization(LocalizationKey.TranscodeVideo_SameAsInput_Text)]
    [Description("Same as input")]
    SameAsInput = 0,

    [Localization(LocalizationKey.TranscodeVideo_Uncompressed_Text)]
    [Description("Uncompressed")]
    Uncompressed = 1,

    [Description("H.264")]
    H264 = 2,

    [Description("MPEG 2")]
    Mpeg2 = 3,

    [Description("WMV2")]
    Wmv2 = 4,

    [Localization(LocalizationKey.TranscodeVideo_MotionJpeg_Text)]
    [Description("Motion Jpeg")]
    Mjpeg = 5,

    [Localization(LocalizationKey.TranscodeVideo_RemoveVideo_Text)]
    [Description("Remove video")]
    RemoveVideo = 6
}
