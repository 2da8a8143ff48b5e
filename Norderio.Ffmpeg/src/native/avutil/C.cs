using System.Runtime.InteropServices;
using Norderio.Ffmpeg.native.avcodec;

namespace Norderio.Ffmpeg.native.avutil;

internal static unsafe partial class C
{
    [LibraryImport("avutil", EntryPoint = "av_add_q")]
    public static partial AVRational av_add_q(AVRational b, AVRational c);

    [LibraryImport("avutil", EntryPoint = "av_sub_q")]
    public static partial AVRational av_sub_q(AVRational b, AVRational c);

    [LibraryImport("avutil", EntryPoint = "av_mul_q")]
    public static partial AVRational av_mul_q(AVRational b, AVRational c);

    [LibraryImport("avutil", EntryPoint = "av_div_q")]
    public static partial AVRational av_div_q(AVRational b, AVRational c);

    [LibraryImport("avutil", EntryPoint = "av_d2q")]
    public static partial AVRational av_d2q(double d, int max);

    [LibraryImport("avutil", EntryPoint = "av_gcd_q")]
    public static partial AVRational av_gcd_q(AVRational a, AVRational b, int max_den, AVRational def);

    [LibraryImport("avutil", EntryPoint = "av_nearer_q")]
    public static partial int av_nearer_q(AVRational q, AVRational q1, AVRational q2);

    [LibraryImport("avutil", EntryPoint = "av_reduce")]
    public static partial int av_reduce(int* dst_num, int* dst_den, long num, long den, long max);

    [LibraryImport("avutil", EntryPoint = "av_rescale_q")]
    public static partial long av_rescale_q(long a, AVRational bq, AVRational cq);

    [LibraryImport("avutil", EntryPoint = "av_buffer_alloc")]
    public static partial AVBufferRef* av_buffer_alloc([NativeTypeName("size_t")] nuint size);

    [LibraryImport("avutil", EntryPoint = "av_channel_layout_compare")]
    public static partial int av_channel_layout_compare([NativeTypeName("const AVChannelLayout *")] AVChannelLayout* chl, [NativeTypeName("const AVChannelLayout *")] AVChannelLayout* chl1);

    [LibraryImport("avutil", EntryPoint = "av_channel_layout_default")]
    public static partial void av_channel_layout_default(AVChannelLayout* ch_layout, int nb_channels);

    [LibraryImport("avutil", EntryPoint = "av_channel_layout_describe")]
    public static partial int av_channel_layout_describe([NativeTypeName("const AVChannelLayout *")] AVChannelLayout* channel_layout, [NativeTypeName("char *")] sbyte* buf, [NativeTypeName("size_t")] nuint buf_size);

    [LibraryImport("avutil", EntryPoint = "av_color_range_name")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* av_color_range_name([NativeTypeName("enum AVColorRange")] AVColorRange range);

    [LibraryImport("avutil", EntryPoint = "av_color_space_name")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* av_color_space_name([NativeTypeName("enum AVColorSpace")] AVColorSpace space);

    [LibraryImport("avutil", EntryPoint = "av_color_primaries_name")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* av_color_primaries_name([NativeTypeName("enum AVColorPrimaries")] AVColorPrimaries primaries);

    [LibraryImport("avutil", EntryPoint = "av_color_transfer_name")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* av_color_transfer_name([NativeTypeName("enum AVColorTransferCharacteristic")] AVColorTransferCharacteristic transfer);

    [LibraryImport("avutil", EntryPoint = "av_dict_free")]
    public static partial void av_dict_free(AVDictionary** m);

    [LibraryImport("avutil", EntryPoint = "av_dict_get", StringMarshalling = StringMarshalling.Utf8)]
    public static partial AVDictionaryEntry* av_dict_get([NativeTypeName("const AVDictionary *")] AVDictionary* m, string key, [NativeTypeName("const AVDictionaryEntry *")] AVDictionaryEntry* prev, int flags);

    [LibraryImport("avutil", EntryPoint = "av_dict_iterate")]
    [return: NativeTypeName("const AVDictionaryEntry *")]
    public static partial AVDictionaryEntry* av_dict_iterate([NativeTypeName("const AVDictionary *")] AVDictionary* m, [NativeTypeName("const AVDictionaryEntry *")] AVDictionaryEntry* prev);

    [LibraryImport("avutil", EntryPoint = "av_dict_set", StringMarshalling = StringMarshalling.Utf8)]
    public static partial int av_dict_set(AVDictionary** pm, string key, string value, int flags);

    [LibraryImport("avutil", EntryPoint = "av_frame_alloc")]
    public static partial AVFrame* av_frame_alloc();

    [LibraryImport("avutil", EntryPoint = "av_frame_clone")]
    public static partial AVFrame* av_frame_clone([NativeTypeName("const AVFrame *")] AVFrame* src);

    [LibraryImport("avutil", EntryPoint = "av_frame_free")]
    public static partial void av_frame_free(AVFrame** frame);

    [LibraryImport("avutil", EntryPoint = "av_frame_move_ref")]
    public static partial void av_frame_move_ref(AVFrame* dst, AVFrame* src);

    [LibraryImport("avutil", EntryPoint = "av_frame_unref")]
    public static partial void av_frame_unref(AVFrame* frame);

    [LibraryImport("avutil", EntryPoint = "av_free")]
    public static partial void av_free(void* ptr);

    [LibraryImport("avutil", EntryPoint = "av_malloc")]
    public static partial void* av_malloc([NativeTypeName("size_t")] nuint size);

    [LibraryImport("avutil", EntryPoint = "av_mallocz")]
    public static partial void* av_mallocz([NativeTypeName("size_t")] nuint size);

    [LibraryImport("avutil", EntryPoint = "av_get_media_type_string")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* av_get_media_type_string([NativeTypeName("enum AVMediaType")] AVMediaType media_type);

    [LibraryImport("avutil", EntryPoint = "av_get_pix_fmt_name")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* av_get_pix_fmt_name([NativeTypeName("enum AVPixelFormat")] AVPixelFormat pix_fmt);

    [LibraryImport("avutil", EntryPoint = "av_get_sample_fmt_name")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* av_get_sample_fmt_name([NativeTypeName("enum AVSampleFormat")] AVSampleFormat sample_fmt);

    [LibraryImport("avutil", EntryPoint = "av_strerror")]
    public static partial int av_strerror(int errnum, [NativeTypeName("char *")] sbyte* errbuf, [NativeTypeName("size_t")] nuint errbuf_size);

    [LibraryImport("avutil", EntryPoint = "av_fourcc_make_string")]
    [return: NativeTypeName("char *")]
    public static partial sbyte* av_fourcc_make_string([NativeTypeName("char *")] sbyte* buf, [NativeTypeName("uint32_t")] uint fourcc);

    /// <summary>
    /// Inline in libavutil/rational.h (not exported): converts a rational to a double.
    /// </summary>
    public static double av_q2d(AVRational a) => a.num / (double)a.den;

    /// <summary>
    /// Inline in libavutil/rational.h (not exported): swaps numerator and denominator.
    /// </summary>
    public static AVRational av_inv_q(AVRational q) => new() { num = q.den, den = q.num };
}
