using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avcodec;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVCodecParser</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVCodecParser
{
    /// <summary>
    /// Seven ints (28 bytes) stored inline, matching int[7]; the InlineArray below supplies the
    /// length.
    /// </summary>
    [NativeTypeName("int [7]")]
    public _codec_ids_e__FixedBuffer codec_ids;

    public int priv_data_size;

    /// <summary>
    /// Cdecl function pointers that must match the native callback signatures exactly.
    /// </summary>
    [NativeTypeName("int (*)(AVCodecParserContext *)")]
    public delegate* unmanaged[Cdecl]<AVCodecParserContext*, int> parser_init;

    /// <summary>
    /// The byte** and int* parameters are outputs: they receive the parsed frame's data pointer and
    /// size.
    /// </summary>
    [NativeTypeName("int (*)(AVCodecParserContext *, AVCodecContext *, const uint8_t **, int *, const uint8_t *, int)")]
    public delegate* unmanaged[Cdecl]<AVCodecParserContext*, AVCodecContext*, byte**, int*, byte*, int, int> parser_parse;

    [NativeTypeName("void (*)(AVCodecParserContext *)")]
    public delegate* unmanaged[Cdecl]<AVCodecParserContext*, void> parser_close;

    [NativeTypeName("int (*)(AVCodecContext *, const uint8_t *, int)")]
    public delegate* unmanaged[Cdecl]<AVCodecContext*, byte*, int, int> split;

    [InlineArray(7)]
    internal partial struct _codec_ids_e__FixedBuffer
    {
        /// <summary>
        /// [InlineArray(7)] repeats this int to form the seven-entry codec_ids array.
        /// </summary>
        public int e0;
    }
}
