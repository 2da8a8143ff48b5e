using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avformat;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVFormatContext</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVFormatContext
{
    /// <summary>
    /// av_class comes first so a pointer to this context can serve as the log or option context
    /// that FFmpeg functions expect.
    /// </summary>
    public AVClass* av_class;

    public AVInputFormat* iformat;

    public AVOutputFormat* oformat;

    public void* priv_data;

    public AVIOContext* pb;

    public int ctx_flags;

    [NativeTypeName("unsigned int")]
    public uint nb_streams;

    /// <summary>
    /// Holds nb_streams pointers; a valid index runs from 0 to nb_streams - 1, and the count is
    /// unsigned, so cast it before comparing with an int.
    /// </summary>
    public AVStream** streams;

    [NativeTypeName("unsigned int")]
    public uint nb_stream_groups;

    /// <summary>
    /// Only the pointer's size matters here; it keeps every later field at its native offset.
    /// </summary>
    [NativeTypeName("AVStreamGroup **")]
    public void** stream_groups;

    [NativeTypeName("unsigned int")]
    public uint nb_chapters;

    public AVChapter** chapters;

    [NativeTypeName("char *")]
    public sbyte* url;

    /// <summary>
    /// start_time and duration are in AV_TIME_BASE units of microseconds, so 90 seconds is
    /// 90000000; AV_NOPTS_VALUE means unknown.
    /// </summary>
    [NativeTypeName("int64_t")]
    public long start_time;

    [NativeTypeName("int64_t")]
    public long duration;

    [NativeTypeName("int64_t")]
    public long bit_rate;

    [NativeTypeName("unsigned int")]
    public uint packet_size;

    public int max_delay;

    public int flags;

    [NativeTypeName("int64_t")]
    public long probesize;

    [NativeTypeName("int64_t")]
    public long max_analyze_duration;

    [NativeTypeName("const uint8_t *")]
    public byte* key;

    public int keylen;

    [NativeTypeName("unsigned int")]
    public uint nb_programs;

    public AVProgram** programs;

    [NativeTypeName("enum AVCodecID")]
    public AVCodecID video_codec_id;

    [NativeTypeName("enum AVCodecID")]
    public AVCodecID audio_codec_id;

    [NativeTypeName("enum AVCodecID")]
    public AVCodecID subtitle_codec_id;

    [NativeTypeName("enum AVCodecID")]
    public AVCodecID data_codec_id;

    public AVDictionary* metadata;

    [NativeTypeName("int64_t")]
    public long start_time_realtime;

    public int fps_probe_size;

    public int error_recognition;

    /// <summary>
    /// Embedded by value, so both of its pointers are part of this struct's layout.
    /// </summary>
    public AVIOInterruptCB interrupt_callback;

    public int debug;

    public int max_streams;

    [NativeTypeName("unsigned int")]
    public uint max_index_size;

    [NativeTypeName("unsigned int")]
    public uint max_picture_buffer;

    [NativeTypeName("int64_t")]
    public long max_interleave_delta;

    public int max_ts_probe;

    public int max_chunk_duration;

    public int max_chunk_size;

    public int max_probe_packets;

    public int strict_std_compliance;

    public int event_flags;

    public int avoid_negative_ts;

    public int audio_preload;

    public int use_wallclock_as_timestamps;

    public int skip_estimate_duration_from_pts;

    public int avio_flags;

    [NativeTypeName("enum AVDurationEstimationMethod")]
    public AVDurationEstimationMethod duration_estimation_method;

    [NativeTypeName("int64_t")]
    public long skip_initial_bytes;

    [NativeTypeName("unsigned int")]
    public uint correct_ts_overflow;

    public int seek2any;

    public int flush_packets;

    public int probe_score;

    public int format_probesize;

    [NativeTypeName("char *")]
    public sbyte* codec_whitelist;

    [NativeTypeName("char *")]
    public sbyte* format_whitelist;

    [NativeTypeName("char *")]
    public sbyte* protocol_whitelist;

    [NativeTypeName("char *")]
    public sbyte* protocol_blacklist;

    public int io_repositioned;

    public AVCodec* video_codec;

    public AVCodec* audio_codec;

    public AVCodec* subtitle_codec;

    public AVCodec* data_codec;

    public int metadata_header_padding;

    public void* opaque;

    /// <summary>
    /// A managed handler stored here must be an UnmanagedCallersOnly Cdecl method with exactly this
    /// signature.
    /// </summary>
    [NativeTypeName("av_format_control_message")]
    public delegate* unmanaged[Cdecl]<AVFormatContext*, int, void*, nuint, int> control_message_cb;

    [NativeTypeName("int64_t")]
    public long output_ts_offset;

    [NativeTypeName("uint8_t *")]
    public byte* dump_separator;

    /// <summary>
    /// avformat_alloc_context fills io_open and io_close2 with defaults; a replacement must handle
    /// every nested open and close.
    /// </summary>
    [NativeTypeName("int (*)(struct AVFormatContext *, AVIOContext **, const char *, int, AVDictionary **)")]
    public delegate* unmanaged[Cdecl]<AVFormatContext*, AVIOContext**, sbyte*, int, AVDictionary**, int> io_open;

    [NativeTypeName("int (*)(struct AVFormatContext *, AVIOContext *)")]
    public delegate* unmanaged[Cdecl]<AVFormatContext*, AVIOContext*, int> io_close2;

    [NativeTypeName("int64_t")]
    public long duration_probesize;

    [NativeTypeName("char *")]
    public sbyte* name;
}
