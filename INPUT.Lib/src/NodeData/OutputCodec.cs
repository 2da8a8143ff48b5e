/*
 * Output container choices, each pairing a Description with a Value format name, for example Wmv
 * maps to asf, Mpg to mpeg and Mkv to matroska. None is the zero default, with an empty
 * Description and a null Value. Unknown and EmbedFile carry no attributes.
 */
using System.ComponentModel;
using INPUT.Common.ComponentModel;

namespace INPUT.Lib.NodeData;

public enum OutputCodec
{
    [Value (null)]
    [Description ("")]
    None,

    [Description ("AVI")]
    [Value ("avi")]
    Avi,

    [Description ("FLV")]
    [Value ("flv")]
    Flv,

    [Description ("MPG")]
    [Value ("mpeg")]
    Mpg,

    [Description ("MOV")]
    [Value ("mov")]
    Mov,

    [Description ("MP4")]
    [Value ("mp4")]
    Mp4,

    [Description ("WMV")]
    [Value ("asf")]
    Wmv,

    [Description ("MXF")]
    [Value ("mxf")]
    [Obsolete ("We've removed this feature.")]
    Mxf,

    [Description ("WAV")]
    [Value ("wav")]
    Wav,

    /// <summary>
    /// Bmp, Jpeg, Png, Tif and Cur all share the image2 Value, so Value alone cannot tell them
    /// apart.
    /// </summary>
    [Description ("BMP")]
    [Value ("image2")]
    Bmp,

    [Description ("JPEG")]
    [Value ("image2")]
    Jpeg,

    [Description ("PNG")]
    [Value ("image2")]
    Png,

    [Description ("TIF")]
    [Value ("image2")]
    Tif,

    [Description ("MKV")]
    [Value ("matroska")]
    Mkv,

    /// <summary>
    /// Standard has the same mp4 Value as Mp4 and differs only by its lowercase Description.
    /// </summary>
    [Description ("mp4")]
    [Value ("mp4")]
    Standard,

    [Description ("ufdr")]
    [Value ("Cellebrite UFDR")]
    Cellebrite,

    [Description("rawvideo")]
    [Value("rawvideo")]
    RawVideo,

    [Description("h263")]
    [Value("h263")]
    H263,

    [Description ("GIF")]
    [Value ("gif")]
    Gif,

    [Description ("CUR")]
    [Value ("image2")]
    Cur,

    Unknown,

    /// <summary>
    /// The input file is attached as it is (into a report) rather than encoded.
    /// </summary>
    EmbedFile,
}
