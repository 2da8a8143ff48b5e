using System.Runtime.InteropServices;
using Norderio.Ffmpeg.native.avutil;

namespace Norderio.Ffmpeg.native.avcodec;

internal static unsafe partial class C
{
    internal const uint AV_CODEC_HW_CONFIG_METHOD_HW_DEVICE_CTX = 1u;
    internal const uint AV_CODEC_HW_CONFIG_METHOD_HW_FRAMES_CTX = 2u;
    internal const uint AV_CODEC_HW_CONFIG_METHOD_INTERNAL = 4u;
    internal const uint AV_CODEC_HW_CONFIG_METHOD_AD_HOC = 8u;

    [LibraryImport("avcodec", EntryPoint = "avcodec_version")]
    [return: NativeTypeName("unsigned int")]
    public static partial uint avcodec_version();

    [LibraryImport("avcodec", EntryPoint = "avcodec_configuration")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* avcodec_configuration();

    [LibraryImport("avcodec", EntryPoint = "avcodec_license")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* avcodec_license();

    [LibraryImport("avcodec", EntryPoint = "avcodec_alloc_context3")]
    public static partial AVCodecContext* avcodec_alloc_context3([NativeTypeName("const AVCodec *")] AVCodec* codec);

    [LibraryImport("avcodec", EntryPoint = "avcodec_free_context")]
    public static partial void avcodec_free_context(AVCodecContext** avctx);

    [LibraryImport("avcodec", EntryPoint = "avcodec_get_class")]
    [return: NativeTypeName("const AVClass *")]
    public static partial nint* avcodec_get_class();

    [LibraryImport("avcodec", EntryPoint = "avcodec_get_subtitle_rect_class")]
    [return: NativeTypeName("const AVClass *")]
    public static partial nint* avcodec_get_subtitle_rect_class();

    [LibraryImport("avcodec", EntryPoint = "avcodec_parameters_from_context")]
    public static partial int avcodec_parameters_from_context([NativeTypeName("struct AVCodecParameters *")] AVCodecParameters* par, [NativeTypeName("const AVCodecContext *")] AVCodecContext* codec);

    [LibraryImport("avcodec", EntryPoint = "avcodec_parameters_to_context")]
    public static partial int avcodec_parameters_to_context(AVCodecContext* codec, [NativeTypeName("const struct AVCodecParameters *")] AVCodecParameters* par);

    [LibraryImport("avcodec", EntryPoint = "avcodec_open2")]
    public static partial int avcodec_open2(AVCodecContext* avctx, [NativeTypeName("const AVCodec *")] AVCodec* codec, AVDictionary** options);

    [LibraryImport("avcodec", EntryPoint = "avsubtitle_free")]
    public static partial void avsubtitle_free(AVSubtitle* sub);

    [LibraryImport("avcodec", EntryPoint = "avcodec_default_get_buffer2")]
    public static partial int avcodec_default_get_buffer2(AVCodecContext* s, AVFrame* frame, int flags);

    [LibraryImport("avcodec", EntryPoint = "avcodec_default_get_encode_buffer")]
    public static partial int avcodec_default_get_encode_buffer(AVCodecContext* s, AVPacket* pkt, int flags);

    [LibraryImport("avcodec", EntryPoint = "avcodec_align_dimensions")]
    public static partial void avcodec_align_dimensions(AVCodecContext* s, int* width, int* height);

    [LibraryImport("avcodec", EntryPoint = "avcodec_align_dimensions2")]
    public static partial void avcodec_align_dimensions2(AVCodecContext* s, int* width, int* height, [NativeTypeName("int[8]")] int* linesize_align);

    [LibraryImport("avcodec", EntryPoint = "avcodec_decode_subtitle2")]
    public static partial int avcodec_decode_subtitle2(AVCodecContext* avctx, AVSubtitle* sub, int* got_sub_ptr, [NativeTypeName("const AVPacket *")] AVPacket* avpkt);

    [LibraryImport("avcodec", EntryPoint = "avcodec_send_packet")]
    public static partial int avcodec_send_packet(AVCodecContext* avctx, [NativeTypeName("const AVPacket *")] AVPacket* avpkt);

    [LibraryImport("avcodec", EntryPoint = "avcodec_receive_frame_flags")]
    public static partial int avcodec_receive_frame_flags(AVCodecContext* avctx, AVFrame* frame, [NativeTypeName("unsigned int")] uint flags);

    [LibraryImport("avcodec", EntryPoint = "avcodec_receive_frame")]
    public static partial int avcodec_receive_frame(AVCodecContext* avctx, AVFrame* frame);

    [LibraryImport("avcodec", EntryPoint = "avcodec_send_frame")]
    public static partial int avcodec_send_frame(AVCodecContext* avctx, [NativeTypeName("const AVFrame *")] AVFrame* frame);

    [LibraryImport("avcodec", EntryPoint = "avcodec_receive_packet")]
    public static partial int avcodec_receive_packet(AVCodecContext* avctx, AVPacket* avpkt);

    [LibraryImport("avcodec", EntryPoint = "avcodec_get_hw_frames_parameters")]
    public static partial int avcodec_get_hw_frames_parameters(AVCodecContext* avctx, AVBufferRef* device_ref, [NativeTypeName("enum AVPixelFormat")] AVPixelFormat hw_pix_fmt, AVBufferRef** out_frames_ref);

    [LibraryImport("avcodec", EntryPoint = "avcodec_get_supported_config")]
    public static partial int avcodec_get_supported_config([NativeTypeName("const AVCodecContext *")] AVCodecContext* avctx, [NativeTypeName("const AVCodec *")] AVCodec* codec, [NativeTypeName("enum AVCodecConfig")] AVCodecConfig config, [NativeTypeName("unsigned int")] uint flags, [NativeTypeName("const void **")] void** out_configs, int* out_num_configs);

    [LibraryImport("avcodec", EntryPoint = "av_parser_iterate")]
    [return: NativeTypeName("const AVCodecParser *")]
    public static partial AVCodecParser* av_parser_iterate(void** opaque);

    [LibraryImport("avcodec", EntryPoint = "av_parser_init")]
    public static partial AVCodecParserContext* av_parser_init(int codec_id);

    [LibraryImport("avcodec", EntryPoint = "av_parser_parse2")]
    public static partial int av_parser_parse2(AVCodecParserContext* s, AVCodecContext* avctx, [NativeTypeName("uint8_t **")] byte** poutbuf, int* poutbuf_size, [NativeTypeName("const uint8_t *")] byte* buf, int buf_size, [NativeTypeName("int64_t")] long pts, [NativeTypeName("int64_t")] long dts, [NativeTypeName("int64_t")] long pos);

    [LibraryImport("avcodec", EntryPoint = "av_parser_close")]
    public static partial void av_parser_close(AVCodecParserContext* s);

    [LibraryImport("avcodec", EntryPoint = "avcodec_encode_subtitle")]
    public static partial int avcodec_encode_subtitle(AVCodecContext* avctx, [NativeTypeName("uint8_t *")] byte* buf, int buf_size, [NativeTypeName("const AVSubtitle *")] AVSubtitle* sub);

    [LibraryImport("avcodec", EntryPoint = "avcodec_pix_fmt_to_codec_tag")]
    [return: NativeTypeName("unsigned int")]
    public static partial uint avcodec_pix_fmt_to_codec_tag([NativeTypeName("enum AVPixelFormat")] AVPixelFormat pix_fmt);

    [LibraryImport("avcodec", EntryPoint = "avcodec_find_best_pix_fmt_of_list")]
    [return: NativeTypeName("enum AVPixelFormat")]
    public static partial AVPixelFormat avcodec_find_best_pix_fmt_of_list([NativeTypeName("const enum AVPixelFormat *")] AVPixelFormat* pix_fmt_list, [NativeTypeName("enum AVPixelFormat")] AVPixelFormat src_pix_fmt, int has_alpha, int* loss_ptr);

    [LibraryImport("avcodec", EntryPoint = "avcodec_default_get_format")]
    [return: NativeTypeName("enum AVPixelFormat")]
    public static partial AVPixelFormat avcodec_default_get_format([NativeTypeName("struct AVCodecContext *")] AVCodecContext* s, [NativeTypeName("const enum AVPixelFormat *")] AVPixelFormat* fmt);

    [LibraryImport("avcodec", EntryPoint = "avcodec_default_execute")]
    public static partial int avcodec_default_execute(AVCodecContext* c, [NativeTypeName("int (*)(AVCodecContext *, void *)")] delegate* unmanaged[Cdecl]<AVCodecContext*, void*, int> func, void* arg, int* ret, int count, int size);

    [LibraryImport("avcodec", EntryPoint = "avcodec_default_execute2")]
    public static partial int avcodec_default_execute2(AVCodecContext* c, [NativeTypeName("int (*)(AVCodecContext *, void *, int, int)")] delegate* unmanaged[Cdecl]<AVCodecContext*, void*, int, int, int> func, void* arg, int* ret, int count);

    [LibraryImport("avcodec", EntryPoint = "avcodec_fill_audio_frame")]
    public static partial int avcodec_fill_audio_frame(AVFrame* frame, int nb_channels, [NativeTypeName("enum AVSampleFormat")] AVSampleFormat sample_fmt, [NativeTypeName("const uint8_t *")] byte* buf, int buf_size, int align);

    [LibraryImport("avcodec", EntryPoint = "avcodec_flush_buffers")]
    public static partial void avcodec_flush_buffers(AVCodecContext* avctx);

    [LibraryImport("avcodec", EntryPoint = "av_get_audio_frame_duration")]
    public static partial int av_get_audio_frame_duration(AVCodecContext* avctx, int frame_bytes);

    [LibraryImport("avcodec", EntryPoint = "av_fast_padded_malloc")]
    public static partial void av_fast_padded_malloc(void* ptr, [NativeTypeName("unsigned int *")] uint* size, [NativeTypeName("size_t")] nuint min_size);

    [LibraryImport("avcodec", EntryPoint = "av_fast_padded_mallocz")]
    public static partial void av_fast_padded_mallocz(void* ptr, [NativeTypeName("unsigned int *")] uint* size, [NativeTypeName("size_t")] nuint min_size);

    [LibraryImport("avcodec", EntryPoint = "avcodec_is_open")]
    public static partial int avcodec_is_open(AVCodecContext* s);

    [LibraryImport("avcodec", EntryPoint = "av_codec_iterate")]
    [return: NativeTypeName("const AVCodec *")]
    public static partial AVCodec* av_codec_iterate(void** opaque);

    [LibraryImport("avcodec", EntryPoint = "avcodec_find_decoder")]
    [return: NativeTypeName("const AVCodec *")]
    public static partial AVCodec* avcodec_find_decoder([NativeTypeName("enum AVCodecID")] AVCodecID id);

    [LibraryImport("avcodec", EntryPoint = "avcodec_find_encoder")]
    [return: NativeTypeName("const AVCodec *")]
    public static partial AVCodec* avcodec_find_encoder([NativeTypeName("enum AVCodecID")] AVCodecID id);

    [LibraryImport("avcodec", EntryPoint = "av_codec_is_encoder")]
    public static partial int av_codec_is_encoder([NativeTypeName("const AVCodec *")] AVCodec* codec);

    [LibraryImport("avcodec", EntryPoint = "av_codec_is_decoder")]
    public static partial int av_codec_is_decoder([NativeTypeName("const AVCodec *")] AVCodec* codec);

    [LibraryImport("avcodec", EntryPoint = "av_get_profile_name")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* av_get_profile_name([NativeTypeName("const AVCodec *")] AVCodec* codec, int profile);

    [LibraryImport("avcodec", EntryPoint = "avcodec_get_hw_config")]
    [return: NativeTypeName("const AVCodecHWConfig *")]
    public static partial AVCodecHWConfig* avcodec_get_hw_config([NativeTypeName("const AVCodec *")] AVCodec* codec, int index);

    [LibraryImport("avcodec", EntryPoint = "avcodec_descriptor_get")]
    [return: NativeTypeName("const AVCodecDescriptor *")]
    public static partial AVCodecDescriptor* avcodec_descriptor_get([NativeTypeName("enum AVCodecID")] AVCodecID id);

    [LibraryImport("avcodec", EntryPoint = "avcodec_descriptor_next")]
    [return: NativeTypeName("const AVCodecDescriptor *")]
    public static partial AVCodecDescriptor* avcodec_descriptor_next([NativeTypeName("const AVCodecDescriptor *")] AVCodecDescriptor* prev);

    [LibraryImport("avcodec", EntryPoint = "avcodec_get_type")]
    [return: NativeTypeName("enum AVMediaType")]
    public static partial AVMediaType avcodec_get_type([NativeTypeName("enum AVCodecID")] AVCodecID codec_id);

    [LibraryImport("avcodec", EntryPoint = "avcodec_get_name")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* avcodec_get_name([NativeTypeName("enum AVCodecID")] AVCodecID id);

    [LibraryImport("avcodec", EntryPoint = "av_get_bits_per_sample")]
    public static partial int av_get_bits_per_sample([NativeTypeName("enum AVCodecID")] AVCodecID codec_id);

    [LibraryImport("avcodec", EntryPoint = "av_get_exact_bits_per_sample")]
    public static partial int av_get_exact_bits_per_sample([NativeTypeName("enum AVCodecID")] AVCodecID codec_id);

    [LibraryImport("avcodec", EntryPoint = "avcodec_profile_name")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* avcodec_profile_name([NativeTypeName("enum AVCodecID")] AVCodecID codec_id, int profile);

    [LibraryImport("avcodec", EntryPoint = "av_get_pcm_codec")]
    [return: NativeTypeName("enum AVCodecID")]
    public static partial AVCodecID av_get_pcm_codec([NativeTypeName("enum AVSampleFormat")] AVSampleFormat fmt, int be);

    [LibraryImport("avcodec", EntryPoint = "avcodec_parameters_alloc")]
    public static partial AVCodecParameters* avcodec_parameters_alloc();

    [LibraryImport("avcodec", EntryPoint = "avcodec_parameters_free")]
    public static partial void avcodec_parameters_free(AVCodecParameters** par);

    [LibraryImport("avcodec", EntryPoint = "avcodec_parameters_copy")]
    public static partial int avcodec_parameters_copy(AVCodecParameters* dst, [NativeTypeName("const AVCodecParameters *")] AVCodecParameters* src);

    [LibraryImport("avcodec", EntryPoint = "av_get_audio_frame_duration2")]
    public static partial int av_get_audio_frame_duration2(AVCodecParameters* par, int frame_bytes);

    [LibraryImport("avcodec", EntryPoint = "av_cpb_properties_alloc")]
    public static partial AVCPBProperties* av_cpb_properties_alloc([NativeTypeName("size_t *")] nuint* size);

    [LibraryImport("avcodec", EntryPoint = "av_xiphlacing")]
    [return: NativeTypeName("unsigned int")]
    public static partial uint av_xiphlacing([NativeTypeName("unsigned char *")] byte* s, [NativeTypeName("unsigned int")] uint v);

    [LibraryImport("avcodec", EntryPoint = "av_packet_side_data_new")]
    public static partial AVPacketSideData* av_packet_side_data_new(AVPacketSideData** psd, int* pnb_sd, [NativeTypeName("enum AVPacketSideDataType")] AVPacketSideDataType type, [NativeTypeName("size_t")] nuint size, int flags);

    [LibraryImport("avcodec", EntryPoint = "av_packet_side_data_add")]
    public static partial AVPacketSideData* av_packet_side_data_add(AVPacketSideData** sd, int* nb_sd, [NativeTypeName("enum AVPacketSideDataType")] AVPacketSideDataType type, void* data, [NativeTypeName("size_t")] nuint size, int flags);

    [LibraryImport("avcodec", EntryPoint = "av_packet_side_data_get")]
    [return: NativeTypeName("const AVPacketSideData *")]
    public static partial AVPacketSideData* av_packet_side_data_get([NativeTypeName("const AVPacketSideData *")] AVPacketSideData* sd, int nb_sd, [NativeTypeName("enum AVPacketSideDataType")] AVPacketSideDataType type);

    [LibraryImport("avcodec", EntryPoint = "av_packet_side_data_remove")]
    public static partial void av_packet_side_data_remove(AVPacketSideData* sd, int* nb_sd, [NativeTypeName("enum AVPacketSideDataType")] AVPacketSideDataType type);

    [LibraryImport("avcodec", EntryPoint = "av_packet_side_data_free")]
    public static partial void av_packet_side_data_free(AVPacketSideData** sd, int* nb_sd);

    [LibraryImport("avcodec", EntryPoint = "av_packet_side_data_from_frame")]
    public static partial int av_packet_side_data_from_frame(AVPacketSideData** sd, int* nb_sd, [NativeTypeName("const struct AVFrameSideData *")] AVFrameSideData* src, [NativeTypeName("unsigned int")] uint flags);

    [LibraryImport("avcodec", EntryPoint = "av_packet_side_data_to_frame")]
    public static partial int av_packet_side_data_to_frame([NativeTypeName("struct AVFrameSideData ***")] AVFrameSideData*** sd, int* nb_sd, [NativeTypeName("const AVPacketSideData *")] AVPacketSideData* src, [NativeTypeName("unsigned int")] uint flags);

    [LibraryImport("avcodec", EntryPoint = "av_packet_side_data_name")]
    [return: NativeTypeName("const char *")]
    public static partial sbyte* av_packet_side_data_name([NativeTypeName("enum AVPacketSideDataType")] AVPacketSideDataType type);

    [LibraryImport("avcodec", EntryPoint = "av_packet_alloc")]
    public static partial AVPacket* av_packet_alloc();

    [LibraryImport("avcodec", EntryPoint = "av_packet_clone")]
    public static partial AVPacket* av_packet_clone([NativeTypeName("const AVPacket *")] AVPacket* src);

    [LibraryImport("avcodec", EntryPoint = "av_packet_free")]
    public static partial void av_packet_free(AVPacket** pkt);

    [LibraryImport("avcodec", EntryPoint = "av_init_packet")]
    [System.Obsolete]
    public static partial void av_init_packet(AVPacket* pkt);

    [LibraryImport("avcodec", EntryPoint = "av_new_packet")]
    public static partial int av_new_packet(AVPacket* pkt, int size);

    [LibraryImport("avcodec", EntryPoint = "av_shrink_packet")]
    public static partial void av_shrink_packet(AVPacket* pkt, int size);

    [LibraryImport("avcodec", EntryPoint = "av_grow_packet")]
    public static partial int av_grow_packet(AVPacket* pkt, int grow_by);

    [LibraryImport("avcodec", EntryPoint = "av_packet_from_data")]
    public static partial int av_packet_from_data(AVPacket* pkt, [NativeTypeName("uint8_t *")] byte* data, int size);

    [LibraryImport("avcodec", EntryPoint = "av_packet_new_side_data")]
    [return: NativeTypeName("uint8_t *")]
    public static partial byte* av_packet_new_side_data(AVPacket* pkt, [NativeTypeName("enum AVPacketSideDataType")] AVPacketSideDataType type, [NativeTypeName("size_t")] nuint size);

    [LibraryImport("avcodec", EntryPoint = "av_packet_add_side_data")]
    public static partial int av_packet_add_side_data(AVPacket* pkt, [NativeTypeName("enum AVPacketSideDataType")] AVPacketSideDataType type, [NativeTypeName("uint8_t *")] byte* data, [NativeTypeName("size_t")] nuint size);

    [LibraryImport("avcodec", EntryPoint = "av_packet_shrink_side_data")]
    public static partial int av_packet_shrink_side_data(AVPacket* pkt, [NativeTypeName("enum AVPacketSideDataType")] AVPacketSideDataType type, [NativeTypeName("size_t")] nuint size);

    [LibraryImport("avcodec", EntryPoint = "av_packet_get_side_data")]
    [return: NativeTypeName("uint8_t *")]
    public static partial byte* av_packet_get_side_data([NativeTypeName("const AVPacket *")] AVPacket* pkt, [NativeTypeName("enum AVPacketSideDataType")] AVPacketSideDataType type, [NativeTypeName("size_t *")] nuint* size);

    [LibraryImport("avcodec", EntryPoint = "av_packet_pack_dictionary")]
    [return: NativeTypeName("uint8_t *")]
    public static partial byte* av_packet_pack_dictionary(AVDictionary* dict, [NativeTypeName("size_t *")] nuint* size);

    [LibraryImport("avcodec", EntryPoint = "av_packet_unpack_dictionary")]
    public static partial int av_packet_unpack_dictionary([NativeTypeName("const uint8_t *")] byte* data, [NativeTypeName("size_t")] nuint size, AVDictionary** dict);

    [LibraryImport("avcodec", EntryPoint = "av_packet_free_side_data")]
    public static partial void av_packet_free_side_data(AVPacket* pkt);

    [LibraryImport("avcodec", EntryPoint = "av_packet_ref")]
    public static partial int av_packet_ref(AVPacket* dst, [NativeTypeName("const AVPacket *")] AVPacket* src);

    [LibraryImport("avcodec", EntryPoint = "av_packet_unref")]
    public static partial void av_packet_unref(AVPacket* pkt);

    [LibraryImport("avcodec", EntryPoint = "av_packet_move_ref")]
    public static partial void av_packet_move_ref(AVPacket* dst, AVPacket* src);

    [LibraryImport("avcodec", EntryPoint = "av_packet_copy_props")]
    public static partial int av_packet_copy_props(AVPacket* dst, [NativeTypeName("const AVPacket *")] AVPacket* src);

    [LibraryImport("avcodec", EntryPoint = "av_packet_make_refcounted")]
    public static partial int av_packet_make_refcounted(AVPacket* pkt);

    [LibraryImport("avcodec", EntryPoint = "av_packet_make_writable")]
    public static partial int av_packet_make_writable(AVPacket* pkt);

    [LibraryImport("avcodec", EntryPoint = "av_packet_rescale_ts")]
    public static partial void av_packet_rescale_ts(AVPacket* pkt, AVRational tb_src, AVRational tb_dst);

    [LibraryImport("avcodec", EntryPoint = "av_container_fifo_alloc_avpacket")]
    [return: NativeTypeName("struct AVContainerFifo *")]
    public static partial AVContainerFifo* av_container_fifo_alloc_avpacket([NativeTypeName("unsigned int")] uint flags);

    [LibraryImport("avcodec", EntryPoint = "avcodec_string")]
    internal static partial void avcodec_string_native(byte* __buf_native, int __buf_size_native, AVCodecContext* __enc_native, int __encode_native);

    [LibraryImport("avcodec", EntryPoint = "avcodec_find_decoder_by_name")]
    internal static partial AVCodec* avcodec_find_decoder_by_name_native(byte* __name_native);

    [LibraryImport("avcodec", EntryPoint = "avcodec_find_encoder_by_name")]
    internal static partial AVCodec* avcodec_find_encoder_by_name_native(byte* __name_native);

    [LibraryImport("avcodec", EntryPoint = "avcodec_descriptor_get_by_name")]
    internal static partial AVCodecDescriptor* avcodec_descriptor_get_by_name_native(byte* __name_native);

    /// <summary>
    /// String form of <see cref="avcodec_find_encoder_by_name_native"/>: the name is passed as NUL-terminated UTF-8.
    /// </summary>
    public static AVCodec* avcodec_find_encoder_by_name(string name)
    {
        byte* __name_native = System.Runtime.InteropServices.Marshalling.Utf8StringMarshaller.ConvertToUnmanaged(name);
        try { return avcodec_find_encoder_by_name_native(__name_native); }
        finally { System.Runtime.InteropServices.Marshalling.Utf8StringMarshaller.Free(__name_native); }
    }
}
