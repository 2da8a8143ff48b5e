using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avfilter;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVFilterInOut</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVFilterInOut
{
    [NativeTypeName("char *")]
    public sbyte* name;

    public AVFilterContext* filter_ctx;

    public int pad_idx;

    public AVFilterInOut* next;
}
