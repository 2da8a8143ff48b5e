using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avcodec;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVCodecParameters</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVCodecParameters
{
    /// <summary>
    /// Field order and sizes follow the native struct; a change here shifts every later offset.
    /// </summary>
    [NativeTypeName("enum AVMediaType")]
    public AVMediaType codec_type;

    [NativeTypeName("enum AVCodecID")]
    public AVCodecID codec_id;

    [NativeTypeName("uint32_t")]
    public uint codec_tag;

    /// <summary>
    /// Length in bytes is extradata_size; the two fields are one buffer description.
    /// </summary>
    [NativeTypeName("uint8_t *")]
    public byte* extradata;

    public int extradata_size;

    public AVPacketSideData* coded_side_data;

    public int nb_coded_side_data;

    /// <summary>
    /// A plain int because it holds an AVPixelFormat for video or an AVSampleFormat for audio,
    /// depending on codec_type.
    /// </summary>
    public int format;

    [NativeTypeName("int64_t")]
    public long bit_rate;

    public int bits_per_coded_sample;

    public int bits_per_raw_sample;

    public int profile;

    public int level;

    public int width;

    public int height;

    public AVRational sample_aspect_ratio;

    public AVRational framerate;

    [NativeTypeName("enum AVFieldOrder")]
    public AVFieldOrder field_order;

    [NativeTypeName("enum AVColorRange")]
    public AVColorRange color_range;

    [NativeTypeName("enum AVColorPrimaries")]
    public AVColorPrimaries color_primaries;

    [NativeTypeName("enum AVColorTransferCharacteristic")]
    public AVColorTransferCharacteristic color_trc;

    [NativeTypeName("enum AVColorSpace")]
    public AVColorSpace color_space;

    [NativeTypeName("enum AVChromaLocation")]
    public AVChromaLocation chroma_location;

    public int video_delay;

    /// <summary>
    /// Embedded by value; its size determines the offsets of the audio fields after it.
    /// </summary>
    public AVChannelLayout ch_layout;

    public int sample_rate;

    public int block_align;

    public int frame_size;

    public int initial_padding;

    public int trailing_padding;

    public int seek_preroll;

    [NativeTypeName("enum AVAlphaMode")]
    public AVAlphaMode alpha_mode;
}
