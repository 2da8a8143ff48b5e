/*
 * Output container and image formats, each with a display description. None has an empty
 * description, and Standard and Cellebrite show mp4 and ufdr. Mxf carries an Obsolete attribute,
 * so any code that uses it gets a warning.
 */
using System.ComponentModel;

namespace INPUT.ViewModels.Nodes;

public enum OutputCodec
{
    [Description("")]
    None,

    [Description("AVI")]
    Avi,

    [Description("FLV")]
    Flv,

    [Description("MPG")]
    Mpg,

    [Description("MOV")]
    Mov,

    [Description("MP4")]
    Mp4,

    [Description("WMV")]
    Wmv,

    [Description("MXF")]
    [Obsolete("We've removed this feature.")]
    Mxf,

    [Description("WAV")]
    Wav,

    [Description("BMP")]
    Bmp,

    [Description("JPEG")]
    Jpeg,

    [Description("PNG")]
    Png,

    [Description("TIF")]
    Tif,

    [Description("MKV")]
    Mkv,

    [Description("mp4")]
    Standard,

    [Description("ufdr")]
    Cellebrite
}
