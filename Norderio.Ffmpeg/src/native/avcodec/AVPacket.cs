using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avcodec;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVPacket</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVPacket
{
    /// <summary>
    /// When set, buf owns the memory that data points into.
    /// </summary>
    public AVBufferRef* buf;

    [NativeTypeName("int64_t")]
    public long pts;

    [NativeTypeName("int64_t")]
    public long dts;

    /// <summary>
    /// data and size together describe the payload; size is an int, which caps a single packet
    /// below 2 GiB.
    /// </summary>
    [NativeTypeName("uint8_t *")]
    public byte* data;

    public int size;

    public int stream_index;

    public int flags;

    public AVPacketSideData* side_data;

    public int side_data_elems;

    [NativeTypeName("int64_t")]
    public long duration;

    [NativeTypeName("int64_t")]
    public long pos;

    public void* opaque;

    public AVBufferRef* opaque_ref;

    /// <summary>
    /// By-value AVRational giving the unit for pts, dts and duration.
    /// </summary>
    public AVRational time_base;
}
