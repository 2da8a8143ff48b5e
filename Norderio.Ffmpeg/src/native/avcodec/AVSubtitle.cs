using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avcodec;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVSubtitle</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVSubtitle
{
    [NativeTypeName("uint16_t")]
    public ushort format;

    [NativeTypeName("uint32_t")]
    public uint start_display_time;

    [NativeTypeName("uint32_t")]
    public uint end_display_time;

    [NativeTypeName("unsigned int")]
    public uint num_rects;

    public AVSubtitleRect** rects;

    [NativeTypeName("int64_t")]
    public long pts;
}
