using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avformat;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVStream</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVStream
{
    public AVClass* av_class;

    public int index;

    public int id;

    public AVCodecParameters* codecpar;

    public void* priv_data;

    /// <summary>
    /// Packet timestamps of this stream count in time_base units: with 1/90000, pts 180000 is 2
    /// seconds.
    /// </summary>
    public AVRational time_base;

    [NativeTypeName("int64_t")]
    public long start_time;

    [NativeTypeName("int64_t")]
    public long duration;

    [NativeTypeName("int64_t")]
    public long nb_frames;

    public int disposition;

    [NativeTypeName("enum AVDiscard")]
    public AVDiscard discard;

    public AVRational sample_aspect_ratio;

    public AVDictionary* metadata;

    public AVRational avg_frame_rate;

    /// <summary>
    /// Embedded by value, so the size of AVPacket sets the offset of every field after it.
    /// </summary>
    public AVPacket attached_pic;

    public int event_flags;

    public AVRational r_frame_rate;

    public int pts_wrap_bits;
}
