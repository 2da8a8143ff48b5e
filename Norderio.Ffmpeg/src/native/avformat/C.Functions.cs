using System.Runtime.InteropServices;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avutil;

namespace Norderio.Ffmpeg.native.avformat;

internal static unsafe partial class C
{
    /// <summary>
    /// Returns the stream index, or a negative AVERROR when no stream fits or, with decoder_ret
    /// set, no decoder fits; pass -1 to leave wanted and related unset.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "av_find_best_stream")]
    public static partial int av_find_best_stream(AVFormatContext* ic, [NativeTypeName("enum AVMediaType")] AVMediaType type, int wanted_stream_nb, int related_stream, [NativeTypeName("const struct AVCodec **")] AVCodec** decoder_ret, int flags);

    /// <summary>
    /// *opaque must be null before the first call; null is returned after the last demuxer.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "av_demuxer_iterate")]
    [return: NativeTypeName("const AVInputFormat *")]
    public static partial AVInputFormat* av_demuxer_iterate(void** opaque);

    [LibraryImport("avformat", EntryPoint = "av_find_input_format", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("const AVInputFormat *")]
    public static partial AVInputFormat* av_find_input_format(string short_name);

    /// <summary>
    /// Any argument may be null; returns null when no muxer matches.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "av_guess_format", StringMarshalling = StringMarshalling.Utf8)]
    [return: NativeTypeName("const AVOutputFormat *")]
    public static partial AVOutputFormat* av_guess_format(string short_name, string filename, string mime_type);

    /// <summary>
    /// Takes ownership of the packet's data and leaves pkt blank; a null pkt flushes the
    /// interleaving queue.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "av_interleaved_write_frame")]
    public static partial int av_interleaved_write_frame(AVFormatContext* s, AVPacket* pkt);

    [LibraryImport("avformat", EntryPoint = "av_write_frame")]
    public static partial int av_write_frame(AVFormatContext* s, AVPacket* pkt);

    [LibraryImport("avformat", EntryPoint = "av_write_trailer")]
    public static partial int av_write_trailer(AVFormatContext* s);

    /// <summary>
    /// With stream_index -1, timestamp counts in AV_TIME_BASE units.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "av_seek_frame")]
    public static partial int av_seek_frame(AVFormatContext* s, int stream_index, long timestamp, int flags);

    [LibraryImport("avformat", EntryPoint = "av_probe_input_buffer", StringMarshalling = StringMarshalling.Utf8)]
    public static partial int av_probe_input_buffer(AVIOContext* pb, [NativeTypeName("const AVInputFormat **")] AVInputFormat** fmt, string url, void* logctx, [NativeTypeName("unsigned int")] uint offset, [NativeTypeName("unsigned int")] uint max_probe_size);

    [LibraryImport("avformat", EntryPoint = "avformat_alloc_context")]
    public static partial AVFormatContext* avformat_alloc_context();

    [LibraryImport("avformat", EntryPoint = "avformat_alloc_output_context2", StringMarshalling = StringMarshalling.Utf8)]
    public static partial int avformat_alloc_output_context2(AVFormatContext** ctx, [NativeTypeName("const AVOutputFormat *")] AVOutputFormat* oformat, string format_name, string filename);

    [LibraryImport("avformat", EntryPoint = "avformat_find_stream_info")]
    public static partial int avformat_find_stream_info(AVFormatContext* ic, AVDictionary** options);

    [LibraryImport("avformat", EntryPoint = "avformat_new_stream")]
    public static partial AVStream* avformat_new_stream(AVFormatContext* s, [NativeTypeName("const struct AVCodec *")] AVCodec* c);

    /// <summary>
    /// On failure the context in *ps is freed and *ps set to null, so it must not be freed again.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "avformat_open_input", StringMarshalling = StringMarshalling.Utf8)]
    public static partial int avformat_open_input(AVFormatContext** ps, string url, [NativeTypeName("const AVInputFormat *")] AVInputFormat* fmt, AVDictionary** options);

    [LibraryImport("avformat", EntryPoint = "avformat_query_codec")]
    public static partial int avformat_query_codec([NativeTypeName("const AVOutputFormat *")] AVOutputFormat* ofmt, [NativeTypeName("enum AVCodecID")] AVCodecID codec_id, int std_compliance);

    /// <summary>
    /// Needs min_ts &lt;= ts &lt;= max_ts.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "avformat_seek_file")]
    public static partial int avformat_seek_file(AVFormatContext* s, int stream_index, long min_ts, long ts, long max_ts, int flags);

    /// <summary>
    /// Success is any non-negative result, since 1 as well as 0 reports success.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "avformat_write_header")]
    public static partial int avformat_write_header(AVFormatContext* s, AVDictionary** options);

    /// <summary>
    /// buffer must come from av_malloc; libavformat may replace it, so free the current
    /// ctx-&gt;buffer with av_free before avio_context_free.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "avio_alloc_context")]
    public static partial AVIOContext* avio_alloc_context([NativeTypeName("unsigned char *")] byte* buffer, int buffer_size, int write_flag, void* opaque, [NativeTypeName("int (*) (void *, uint8_t *, int)")] delegate* unmanaged[Cdecl]<void*, byte*, int, int> read_packet, [NativeTypeName("int (*) (void *, const uint8_t *, int)")] delegate* unmanaged[Cdecl]<void*, byte*, int, int> write_packet, [NativeTypeName("int64_t (*) (void *, int64_t, int)")] delegate* unmanaged[Cdecl]<void*, long, int, long> seek);

    [LibraryImport("avformat", EntryPoint = "avio_close")]
    public static partial int avio_close(AVIOContext* s);

    [LibraryImport("avformat", EntryPoint = "avio_feof")]
    public static partial int avio_feof(AVIOContext* s);

    [LibraryImport("avformat", EntryPoint = "avio_open", StringMarshalling = StringMarshalling.Utf8)]
    public static partial int avio_open(AVIOContext** s, string url, int flags);

    [LibraryImport("avformat", EntryPoint = "avio_size")]
    public static partial long avio_size(AVIOContext* s);

    /// <summary>
    /// whence follows C: 0 is SEEK_SET, 1 SEEK_CUR, 2 SEEK_END; returns the new position or a
    /// negative error.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "avio_seek")]
    public static partial long avio_seek(AVIOContext* s, long offset, int whence);

    /// <summary>
    /// Each filled pkt must be unreferenced after use; AVERROR_EOF marks the end of input.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "av_read_frame")]
    public static partial int av_read_frame(AVFormatContext* s, AVPacket* pkt);

    /// <summary>
    /// Also sets *s to null.
    /// </summary>
    [LibraryImport("avformat", EntryPoint = "avformat_close_input")]
    public static partial void avformat_close_input(AVFormatContext** s);

    [LibraryImport("avformat", EntryPoint = "avformat_free_context")]
    public static partial void avformat_free_context(AVFormatContext* s);

    [LibraryImport("avformat", EntryPoint = "avio_context_free")]
    public static partial void avio_context_free(AVIOContext** s);

    /// <summary>
    /// Inline in libavformat/avio.h (not exported): the current position, avio_seek(s, 0, SEEK_CUR).
    /// </summary>
    public static long avio_tell(AVIOContext* s) => avio_seek(s, 0, 1);
}
