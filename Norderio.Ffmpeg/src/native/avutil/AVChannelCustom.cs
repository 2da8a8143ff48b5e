using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avutil;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVChannelCustom</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVChannelCustom
{
    [NativeTypeName("enum AVChannel")]
    public AVChannel id;

    [NativeTypeName("char [16]")]
    public _name_e__FixedBuffer name;

    public void* opaque;

    [InlineArray(16)]
    internal partial struct _name_e__FixedBuffer
    {
        public sbyte e0;
    }
}
