using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avcodec;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVCPBProperties</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVCPBProperties
{
    [NativeTypeName("int64_t")]
    public long max_bitrate;

    [NativeTypeName("int64_t")]
    public long min_bitrate;

    [NativeTypeName("int64_t")]
    public long avg_bitrate;

    [NativeTypeName("int64_t")]
    public long buffer_size;

    [NativeTypeName("uint64_t")]
    public ulong vbv_delay;
}
