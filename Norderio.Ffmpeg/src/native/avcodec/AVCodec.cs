/*
 * Mirrors the native codec description struct field by field. C# structs lay fields out in order
 * by default, so changing, adding or reordering a field shifts every later offset. The struct is
 * then misread when a native pointer is dereferenced.
 */
using Norderio.Ffmpeg.native.avutil;

namespace Norderio.Ffmpeg.native.avcodec;

internal unsafe struct AVCodec
{
    /// <summary>
    /// The string pointers point to native memory and must be marshalled before use as managed
    /// strings.
    /// </summary>
    [NativeTypeName("const char *")]
    public sbyte* name;

    [NativeTypeName("const char *")]
    public sbyte* long_name;

    [NativeTypeName("enum AVMediaType")]
    public AVMediaType type;

    [NativeTypeName("enum AVCodecID")]
    public AVCodecID id;

    /// <summary>
    /// Capability bits kept as a plain int.
    /// </summary>
    public int capabilities;

    [NativeTypeName("uint8_t")]
    public byte max_lowres;

    /// <summary>
    /// These pointer fields are kept to preserve the layout, even though they are marked Obsolete.
    /// </summary>
    [NativeTypeName("const AVRational *")]
    [Obsolete]
    public AVRational* supported_framerates;

    [NativeTypeName("const enum AVPixelFormat *")]
    [Obsolete]
    public AVPixelFormat* pix_fmts;

    [NativeTypeName("const int *")]
    [Obsolete]
    public int* supported_samplerates;

    [NativeTypeName("const enum AVSampleFormat *")]
    [Obsolete]
    public AVSampleFormat* sample_fmts;

    [NativeTypeName("const AVClass *")]
    public nint* priv_class;

    [NativeTypeName("const AVProfile *")]
    public AVProfile* profiles;

    [NativeTypeName("const char *")]
    public sbyte* wrapper_name;

    [NativeTypeName("const AVChannelLayout *")]
    [Obsolete]
    public AVChannelLayout* ch_layouts;
}
