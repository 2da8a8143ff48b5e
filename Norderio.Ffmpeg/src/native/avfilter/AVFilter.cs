using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avfilter;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVFilter</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVFilter
{
    [NativeTypeName("const char *")]
    public sbyte* name;

    [NativeTypeName("const char *")]
    public sbyte* description;

    public AVFilterPad* inputs;

    public AVFilterPad* outputs;

    public AVClass* priv_class;

    public int flags;
}
