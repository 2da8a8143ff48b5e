/*
 * Pixel format choices whose Value is the format name. SameAsInput is the zero default, with a
 * null Value and a localized label in addition to its Description.
 */
using System.ComponentModel;
using INPUT.Common.ComponentModel;
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.Lib.NodeData;

public enum PixelFormat
{
    [Localization (LocalizationKey.PixelFormat_SameAsInput_Text)]
    [Description ("Same as input")]
    [Value (null)]
    SameAsInput,

    [Description ("rgb24")]
    [Value ("rgb24")]
    Rgb24,

    [Description ("yuv420p")]
    [Value ("yuv420p")]
    Yuv420P,

    [Description ("bgr24")]
    [Value ("bgr24")]
    Bgr24,

    [Description ("yuv444p")]
    [Value ("yuv444p")]
    Yuv444P,

    [Description ("yuv422p")]
    [Value ("yuv422p")]
    Yuv422P,
}
