using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avformat;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVIOInterruptCB</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVIOInterruptCB
{
    [NativeTypeName("int (*)(void *)")]
    public delegate* unmanaged[Cdecl]<void*, int> callback;

    public void* opaque;
}
