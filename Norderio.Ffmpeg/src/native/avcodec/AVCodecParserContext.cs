using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avcodec;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVCodecParserContext</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVCodecParserContext
{
    /// <summary>
    /// Opaque per-parser state; kept as void* and never read here.
    /// </summary>
    public void* priv_data;

    /// <summary>
    /// Points to the AVCodecParser whose callbacks drive this context.
    /// </summary>
    public AVCodecParser* parser;

    [NativeTypeName("int64_t")]
    public long frame_offset;

    [NativeTypeName("int64_t")]
    public long cur_offset;

    [NativeTypeName("int64_t")]
    public long next_frame_offset;

    public int pict_type;

    public int repeat_pict;

    [NativeTypeName("int64_t")]
    public long pts;

    [NativeTypeName("int64_t")]
    public long dts;

    [NativeTypeName("int64_t")]
    public long last_pts;

    [NativeTypeName("int64_t")]
    public long last_dts;

    public int fetch_timestamp;

    public int cur_frame_start_index;

    /// <summary>
    /// Each int64_t[4] array here is stored inline as 32 bytes (4 × 8), so all four entries count
    /// toward the struct size.
    /// </summary>
    [NativeTypeName("int64_t [4]")]
    public _cur_frame_offset_e__FixedBuffer cur_frame_offset;

    [NativeTypeName("int64_t [4]")]
    public _cur_frame_pts_e__FixedBuffer cur_frame_pts;

    [NativeTypeName("int64_t [4]")]
    public _cur_frame_dts_e__FixedBuffer cur_frame_dts;

    /// <summary>
    /// An int before a long: sequential layout adds the same 4-byte alignment padding that C adds,
    /// keeping offset 8-aligned.
    /// </summary>
    public int flags;

    [NativeTypeName("int64_t")]
    public long offset;

    [NativeTypeName("int64_t [4]")]
    public _cur_frame_end_e__FixedBuffer cur_frame_end;

    public int key_frame;

    public int dts_sync_point;

    public int dts_ref_dts_delta;

    public int pts_dts_delta;

    [NativeTypeName("int64_t [4]")]
    public _cur_frame_pos_e__FixedBuffer cur_frame_pos;

    [NativeTypeName("int64_t")]
    public long pos;

    [NativeTypeName("int64_t")]
    public long last_pos;

    public int duration;

    [NativeTypeName("enum AVFieldOrder")]
    public AVFieldOrder field_order;

    [NativeTypeName("enum AVPictureStructure")]
    public AVPictureStructure picture_structure;

    public int output_picture_number;

    public int width;

    public int height;

    public int coded_width;

    public int coded_height;

    public int format;

    [InlineArray(4)]
    internal partial struct _cur_frame_offset_e__FixedBuffer
    {
        /// <summary>
        /// [InlineArray(4)] repeats this long to give the four-entry array; the same pattern is
        /// used for the four arrays below.
        /// </summary>
        public long e0;
    }

    [InlineArray(4)]
    internal partial struct _cur_frame_pts_e__FixedBuffer
    {
        public long e0;
    }

    [InlineArray(4)]
    internal partial struct _cur_frame_dts_e__FixedBuffer
    {
        public long e0;
    }

    [InlineArray(4)]
    internal partial struct _cur_frame_end_e__FixedBuffer
    {
        public long e0;
    }

    [InlineArray(4)]
    internal partial struct _cur_frame_pos_e__FixedBuffer
    {
        public long e0;
    }
}
