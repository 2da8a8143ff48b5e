/*
 * Pixel formats whose descriptions hold the lowercase format names. SameAsInput is 0, so it is the
 * enum's default value, and it has a localized label.
 */
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;
using System.ComponentModel;

namespace INPUT.ViewModels.Nodes;

public enum PixelFormat
{
    [Description("Same as input")]
    [Localization(LocalizationKey.PixelFormat_SameAsInput_Text)]
    SameAsInput = 0,

    [Description("rgb24")]
    Rgb24 = 1,

    [Description("yuv420p")]
    Yuv420P = 2,

    [Description("bgr24")]
    Bgr24 = 3,

    [Description("yuv444p")]
    Yuv444P = 4
}
