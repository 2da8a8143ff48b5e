/*
 * Lists input codec choices, each with a Value string that is null for Auto, FFMPEG, FileGrid and
 * Remux. Transcoded, FileGrid and Remux have no Description. Every value except Auto, which is
 * implicitly 0, is set explicitly.
 */
using System.ComponentModel;
using INPUT.Common.ComponentModel;
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.Lib.FileList;

public enum ForceInputCodec
{
    [Description ("Auto")]
    [Value (null)]
    [Localization (LocalizationKey.ForceInputCodec_Auto_Text)]
    Auto,

    /// <summary>
    /// Explicit 7 keeps values unique; an unvalued member inserted after Auto would get 1 and
    /// collide with H264.
    /// </summary>
    [Description ("FFMPEG")]
    [Value (null)]
    FFMPEG = 7,

    [Description ("H.264")]
    [Value ("h264")]
    H264 = 1,

    [Description ("H.263")]
    [Value ("h263")]
    H263 = 2,

    [Description ("MPEG2")]
    [Value ("mpeg2video")]
    Mpeg2 = 3,

    [Description ("MJPEG")]
    [Value ("mjpeg")]
    Mjpeg = 4,

    [Description ("M4V")]
    [Value ("m4v")]
    M4V = 5,

    [Description ("HEVC")]
    [Value ("hevc")]
    HEVC = 6,

    [Value ("transcoded")]
    Transcoded = 8,

    [Description ("MEncoder")]
    [Value ("mencoder")]
    MEncoder = 9,

    [Value (null)]
    FileGrid = 10,

    [Value (null)]
    Remux = 11
}
