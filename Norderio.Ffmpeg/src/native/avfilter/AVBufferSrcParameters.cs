using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avfilter;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVBufferSrcParameters</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVBufferSrcParameters
{
    /// <summary>
    /// Holds an AVPixelFormat for video sources and an AVSampleFormat for audio ones, so it stays a
    /// plain int.
    /// </summary>
    public int format;

    public AVRational time_base;

    public int width;

    public int height;

    public AVRational sample_aspect_ratio;

    public AVRational frame_rate;

    public AVBufferRef* hw_frames_ctx;

    public int sample_rate;

    /// <summary>
    /// Embedded by value, so AVChannelLayout's own layout also fixes this struct's size and later
    /// offsets.
    /// </summary>
    public AVChannelLayout ch_layout;

    [NativeTypeName("enum AVColorSpace")]
    public AVColorSpace color_space;

    [NativeTypeName("enum AVColorRange")]
    public AVColorRange color_range;

    public AVFrameSideData** side_data;

    public int nb_side_data;

    [NativeTypeName("enum AVAlphaMode")]
    public AVAlphaMode alpha_mode;
}
