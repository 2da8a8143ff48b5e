/*
 * Mirrors the native codec descriptor layout, so field order and types must match it exactly. It
 * holds the id, media type, names, property bits, MIME types and profiles.
 */
using Norderio.Ffmpeg.native.avutil;

namespace Norderio.Ffmpeg.native.avcodec;

internal unsafe partial struct AVCodecDescriptor
{
    [NativeTypeName("enum AVCodecID")]
    public AVCodecID id;

    [NativeTypeName("enum AVMediaType")]
    public AVMediaType type;

    [NativeTypeName("const char *")]
    public sbyte* name;
    [NativeTypeName("const char *")]
    public sbyte* long_name;

    public int props;

    /// <summary>
    /// A pointer to an array of native C-string pointers.
    /// </summary>
    [NativeTypeName("const char *const *")]
    public sbyte** mime_types;

    [NativeTypeName("const struct AVProfile *")]
    public AVProfile* profiles;
}
