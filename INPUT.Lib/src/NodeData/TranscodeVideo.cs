using INPUT.Common.ComponentModel;
using System.ComponentModel;
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.Lib.NodeData;

/// <summary>
/// Video output choices. Description is display text, and Value is the string used for the choice,
/// which is an encoder name for each codec option.
/// </summary>
public enum TranscodeVideo
{
    [Localization(LocalizationKey.TranscodeVideo_SameAsInput_Text)]
    [Description("Same as input")]
    [Value("copy")]
    SameAsInput = 0,

    /// <summary>
    /// rawvideo writes frames with no compression.
    /// </summary>
    [Localization(LocalizationKey.TranscodeVideo_Uncompressed_Text)]
    [Description("Uncompressed")]
    [Value("rawvideo")]
    Uncompressed = 1,

    /// <summary>
    /// The Value names the libx264 encoder, so it differs from the Description H.264; Mpeg2
    /// likewise uses mpeg2video.
    /// </summary>
    [Description("H.264")]
    [Value("libx264")]
    H264 = 2,

    [Description("MPEG 2")]
    [Value("mpeg2video")]
    Mpeg2 = 3,

    [Description("WMV2")]
    [Value("wmv2")]
    Wmv2 = 4,

    [Localization(LocalizationKey.TranscodeVideo_MotionJpeg_Text)]
    [Description("Motion Jpeg")]
    [Value("mjpeg")]
    Mjpeg = 5,

    [Localization(LocalizationKey.TranscodeVideo_RemoveVideo_Text)]
    [Description("Remove video")]
    [Value("removevideo")]
    RemoveVideo = 6,
}
