using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avutil;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVBufferRef</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVBufferRef
{
    [NativeTypeName("AVBuffer *")]
    public void* buffer;

    [NativeTypeName("uint8_t *")]
    public byte* data;

    [NativeTypeName("size_t")]
    public nuint size;
}
