using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avcodec;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVPacketSideData</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVPacketSideData
{
    [NativeTypeName("uint8_t *")]
    public byte* data;

    [NativeTypeName("size_t")]
    public nuint size;

    [NativeTypeName("enum AVPacketSideDataType")]
    public AVPacketSideDataType type;
}
