using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avformat;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVOutputFormat</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVOutputFormat
{
    [NativeTypeName("const char *")]
    public sbyte* name;

    [NativeTypeName("const char *")]
    public sbyte* long_name;

    /// <summary>
    /// mime_type comes before extensions here, the reverse of AVInputFormat, so offsets differ
    /// between the two structs.
    /// </summary>
    [NativeTypeName("const char *")]
    public sbyte* mime_type;

    [NativeTypeName("const char *")]
    public sbyte* extensions;

    /// <summary>
    /// Default codec IDs of this muxer, used when the caller names none.
    /// </summary>
    [NativeTypeName("enum AVCodecID")]
    public AVCodecID audio_codec;

    [NativeTypeName("enum AVCodecID")]
    public AVCodecID video_codec;

    [NativeTypeName("enum AVCodecID")]
    public AVCodecID subtitle_codec;

    [NativeTypeName("int")]
    public AVFmtFlags flags;

    [NativeTypeName("const struct AVCodecTag * const *")]
    public void** codec_tag;

    public AVClass* priv_class;
}
