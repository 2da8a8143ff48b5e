using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avfilter;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVFilterLink</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVFilterLink
{
    public AVFilterContext* src;

    public AVFilterPad* srcpad;

    public AVFilterContext* dst;

    public AVFilterPad* dstpad;

    [NativeTypeName("enum AVMediaType")]
    public AVMediaType type;

    /// <summary>
    /// A pixel or sample format depending on type, the same split that av_buffersink_get_format
    /// uses.
    /// </summary>
    public int format;

    public int w;

    public int h;

    public AVRational sample_aspect_ratio;

    [NativeTypeName("enum AVColorSpace")]
    public AVColorSpace colorspace;

    [NativeTypeName("enum AVColorRange")]
    public AVColorRange color_range;

    public int sample_rate;

    public AVChannelLayout ch_layout;

    public AVRational time_base;

    public AVFrameSideData** side_data;

    public int nb_side_data;

    [NativeTypeName("enum AVAlphaMode")]
    public AVAlphaMode alpha_mode;

    /// <summary>
    /// Both configs are embedded by value, so AVFilterFormatsConfig must keep its exact layout for
    /// this struct's size to match.
    /// </summary>
    public AVFilterFormatsConfig incfg;

    public AVFilterFormatsConfig outcfg;
}
