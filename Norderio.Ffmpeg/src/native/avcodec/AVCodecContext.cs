using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avcodec;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVCodecContext</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVCodecContext
{
    /// <summary>
    /// Native code reads this struct by offset, so every field keeps the native order and size.
    /// Inserting, removing or resizing one field shifts every later offset and silently corrupts
    /// reads and writes.
    /// </summary>
    public AVClass* av_class;

    public int log_level_offset;

    [NativeTypeName("enum AVMediaType")]
    public AVMediaType codec_type;

    public AVCodec* codec;

    [NativeTypeName("enum AVCodecID")]
    public AVCodecID codec_id;

    [NativeTypeName("unsigned int")]
    public uint codec_tag;

    public void* priv_data;

    /// <summary>
    /// Declared as void* because the native type is opaque here; it is only carried, never
    /// dereferenced.
    /// </summary>
    [NativeTypeName("struct AVCodecInternal *")]
    public void* @internal;

    public void* opaque;

    [NativeTypeName("int64_t")]
    public long bit_rate;

    public int flags;

    public int flags2;

    /// <summary>
    /// Pairs with extradata_size below, which gives its length in bytes; change both together.
    /// </summary>
    [NativeTypeName("uint8_t *")]
    public byte* extradata;

    public int extradata_size;

    /// <summary>
    /// AVRational is embedded by value (two ints), not referenced through a pointer.
    /// </summary>
    public AVRational time_base;

    public AVRational pkt_timebase;

    public AVRational framerate;

    public int delay;

    public int width;

    public int height;

    public int coded_width;

    public int coded_height;

    public AVRational sample_aspect_ratio;

    [NativeTypeName("enum AVPixelFormat")]
    public AVPixelFormat pix_fmt;

    [NativeTypeName("enum AVPixelFormat")]
    public AVPixelFormat sw_pix_fmt;

    [NativeTypeName("enum AVColorPrimaries")]
    public AVColorPrimaries color_primaries;

    [NativeTypeName("enum AVColorTransferCharacteristic")]
    public AVColorTransferCharacteristic color_trc;

    [NativeTypeName("enum AVColorSpace")]
    public AVColorSpace colorspace;

    [NativeTypeName("enum AVColorRange")]
    public AVColorRange color_range;

    [NativeTypeName("enum AVChromaLocation")]
    public AVChromaLocation chroma_sample_location;

    [NativeTypeName("enum AVFieldOrder")]
    public AVFieldOrder field_order;

    public int refs;

    public int has_b_frames;

    public int slice_flags;

    /// <summary>
    /// C const is not carried into these signatures, so the callee must not write through pointers
    /// the header marks const. A managed target must be an UnmanagedCallersOnly Cdecl method with
    /// exactly this parameter list.
    /// </summary>
    [NativeTypeName("void (*)(struct AVCodecContext *, const AVFrame *, int *, int, int, int)")]
    public delegate* unmanaged[Cdecl]<AVCodecContext*, AVFrame*, int*, int, int, int, void> draw_horiz_band;

    /// <summary>
    /// FFmpeg passes a list terminated by AV_PIX_FMT_NONE, and the callback returns one entry from
    /// it.
    /// </summary>
    [NativeTypeName("enum AVPixelFormat (*)(struct AVCodecContext *, const enum AVPixelFormat *)")]
    public delegate* unmanaged[Cdecl]<AVCodecContext*, AVPixelFormat*, AVPixelFormat> get_format;

    public int max_b_frames;

    public float b_quant_factor;

    public float b_quant_offset;

    public float i_quant_factor;

    public float i_quant_offset;

    public float lumi_masking;

    public float temporal_cplx_masking;

    public float spatial_cplx_masking;

    public float p_masking;

    public float dark_masking;

    public int nsse_weight;

    public int me_cmp;

    public int me_sub_cmp;

    public int mb_cmp;

    public int ildct_cmp;

    public int dia_size;

    public int last_predictor_count;

    public int me_pre_cmp;

    public int pre_dia_size;

    public int me_subpel_quality;

    public int me_range;

    public int mb_decision;

    [NativeTypeName("uint16_t *")]
    public ushort* intra_matrix;

    [NativeTypeName("uint16_t *")]
    public ushort* inter_matrix;

    [NativeTypeName("uint16_t *")]
    public ushort* chroma_intra_matrix;

    public int intra_dc_precision;

    public int mb_lmin;

    public int mb_lmax;

    public int bidir_refine;

    public int keyint_min;

    public int gop_size;

    public int mv0_threshold;

    public int slices;

    public int sample_rate;

    [NativeTypeName("enum AVSampleFormat")]
    public AVSampleFormat sample_fmt;

    /// <summary>
    /// Embedded by value, so the size of AVChannelLayout moves every field declared after it.
    /// </summary>
    public AVChannelLayout ch_layout;

    public int frame_size;

    public int block_align;

    public int cutoff;

    [NativeTypeName("enum AVAudioServiceType")]
    public AVAudioServiceType audio_service_type;

    [NativeTypeName("enum AVSampleFormat")]
    public AVSampleFormat request_sample_fmt;

    public int initial_padding;

    public int trailing_padding;

    public int seek_preroll;

    [NativeTypeName("int (*)(struct AVCodecContext *, AVFrame *, int)")]
    public delegate* unmanaged[Cdecl]<AVCodecContext*, AVFrame*, int, int> get_buffer2;

    public int bit_rate_tolerance;

    public int global_quality;

    public int compression_level;

    public float qcompress;

    public float qblur;

    public int qmin;

    public int qmax;

    public int max_qdiff;

    public int rc_buffer_size;

    public int rc_override_count;

    [NativeTypeName("RcOverride *")]
    public void* rc_override;

    [NativeTypeName("int64_t")]
    public long rc_max_rate;

    [NativeTypeName("int64_t")]
    public long rc_min_rate;

    public float rc_max_available_vbv_use;

    public float rc_min_vbv_overflow_use;

    public int rc_initial_buffer_occupancy;

    public int trellis;

    /// <summary>
    /// A native C string owned by the context, not a managed string.
    /// </summary>
    [NativeTypeName("char *")]
    public sbyte* stats_out;

    [NativeTypeName("char *")]
    public sbyte* stats_in;

    public int workaround_bugs;

    public int strict_std_compliance;

    public int error_concealment;

    public int debug;

    public int err_recognition;

    [NativeTypeName("const struct AVHWAccel *")]
    public void* hwaccel;

    public void* hwaccel_context;

    public AVBufferRef* hw_frames_ctx;

    public AVBufferRef* hw_device_ctx;

    public int hwaccel_flags;

    public int extra_hw_frames;

    /// <summary>
    /// Stored inline as 8 ulongs (64 bytes) through the InlineArray type below, matching
    /// uint64_t[8]; it is not a pointer.
    /// </summary>
    [NativeTypeName("uint64_t [8]")]
    public _error_e__FixedBuffer error;

    public int dct_algo;

    public int idct_algo;

    public int bits_per_coded_sample;

    public int bits_per_raw_sample;

    public int thread_count;

    public int thread_type;

    public int active_thread_type;

    /// <summary>
    /// The argument is itself an unmanaged Cdecl function pointer, so both levels must match the
    /// native signatures.
    /// </summary>
    [NativeTypeName("int (*)(struct AVCodecContext *, int (*)(struct AVCodecContext *, void *), void *, int *, int, int)")]
    public delegate* unmanaged[Cdecl]<AVCodecContext*, delegate* unmanaged[Cdecl]<AVCodecContext*, void*, int>, void*, int*, int, int, int> execute;

    [NativeTypeName("int (*)(struct AVCodecContext *, int (*)(struct AVCodecContext *, void *, int, int), void *, int *, int)")]
    public delegate* unmanaged[Cdecl]<AVCodecContext*, delegate* unmanaged[Cdecl]<AVCodecContext*, void*, int, int, int>, void*, int*, int, int> execute2;

    public int profile;

    public int level;

    [NativeTypeName("unsigned int")]
    public uint properties;

    [NativeTypeName("enum AVDiscard")]
    public AVDiscard skip_loop_filter;

    [NativeTypeName("enum AVDiscard")]
    public AVDiscard skip_idct;

    [NativeTypeName("enum AVDiscard")]
    public AVDiscard skip_frame;

    public int skip_alpha;

    public int skip_top;

    public int skip_bottom;

    public int lowres;

    public AVCodecDescriptor* codec_descriptor;

    [NativeTypeName("char *")]
    public sbyte* sub_charenc;

    public int sub_charenc_mode;

    public int subtitle_header_size;

    [NativeTypeName("uint8_t *")]
    public byte* subtitle_header;

    [NativeTypeName("uint8_t *")]
    public byte* dump_separator;

    [NativeTypeName("char *")]
    public sbyte* codec_whitelist;

    /// <summary>
    /// Array of nb_coded_side_data elements; the pointer and its count describe one array.
    /// </summary>
    public AVPacketSideData* coded_side_data;

    public int nb_coded_side_data;

    public int export_side_data;

    [NativeTypeName("int64_t")]
    public long max_pixels;

    public int apply_cropping;

    public int discard_damaged_percentage;

    [NativeTypeName("int64_t")]
    public long max_samples;

    [NativeTypeName("int (*)(struct AVCodecContext *, AVPacket *, int)")]
    public delegate* unmanaged[Cdecl]<AVCodecContext*, AVPacket*, int, int> get_encode_buffer;

    [NativeTypeName("int64_t")]
    public long frame_num;

    /// <summary>
    /// Points to nb_side_data_prefer_packet ints; the count is unsigned here, unlike the other
    /// counts, which are int.
    /// </summary>
    public int* side_data_prefer_packet;

    [NativeTypeName("unsigned int")]
    public uint nb_side_data_prefer_packet;

    /// <summary>
    /// Array of nb_decoded_side_data pointers, one per side-data entry, not an array of structs.
    /// </summary>
    public AVFrameSideData** decoded_side_data;

    public int nb_decoded_side_data;

    [NativeTypeName("enum AVAlphaMode")]
    public AVAlphaMode alpha_mode;

    [InlineArray(8)]
    internal partial struct _error_e__FixedBuffer
    {
        /// <summary>
        /// The single field sets the element type; [InlineArray(8)] repeats it to 8 elements.
        /// </summary>
        public ulong e0;
    }
}
