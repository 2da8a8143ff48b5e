/*
 * Declares the blittable mirror of the native frame that Frame reads through a pointer. Offsets
 * come purely from the order and size of the fields, so inserting, removing, resizing or
 * reordering any field moves every field after it. Fixed-size pointer arrays are written as eight
 * named fields plus a ref indexer. The int array uses InlineArray instead.
 */
using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avutil;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVFrame</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVFrame
{
    /// <summary>
    /// Holds up to eight plane pointers; linesize gives the byte stride for the same index.
    /// </summary>
    [NativeTypeName("uint8_t *[8]")]
    public _data_e__FixedBuffer data;

    [NativeTypeName("int [8]")]
    public _linesize_e__FixedBuffer linesize;

    [NativeTypeName("uint8_t **")]
    public byte** extended_data;

    public int width;

    public int height;

    public int nb_samples;

    public int format;

    [NativeTypeName("enum AVPictureType")]
    public AVPictureType pict_type;

    public AVRational sample_aspect_ratio;

    [NativeTypeName("int64_t")]
    public long pts;

    [NativeTypeName("int64_t")]
    public long pkt_dts;

    public AVRational time_base;

    public int quality;

    public void* opaque;

    public int repeat_pict;

    public int sample_rate;

    [NativeTypeName("AVBufferRef *[8]")]
    public _buf_e__FixedBuffer buf;

    public AVBufferRef** extended_buf;

    public int nb_extended_buf;

    public AVFrameSideData** side_data;

    public int nb_side_data;

    /// <summary>
    /// Frame.Flags reinterprets this field in place, so it must stay int-sized.
    /// </summary>
    public int flags;

    [NativeTypeName("enum AVColorRange")]
    public AVColorRange color_range;

    [NativeTypeName("enum AVColorPrimaries")]
    public AVColorPrimaries color_primaries;

    [NativeTypeName("enum AVColorTransferCharacteristic")]
    public AVColorTransferCharacteristic color_trc;

    [NativeTypeName("enum AVColorSpace")]
    public AVColorSpace colorspace;

    [NativeTypeName("enum AVChromaLocation")]
    public AVChromaLocation chroma_location;

    [NativeTypeName("int64_t")]
    public long best_effort_timestamp;

    public AVDictionary* metadata;

    public int decode_error_flags;

    public AVBufferRef* hw_frames_ctx;

    /// <summary>
    /// The source of Frame.Opaque, and through it Position and PacketSize.
    /// </summary>
    public AVBufferRef* opaque_ref;

    [NativeTypeName("size_t")]
    public nuint crop_top;

    [NativeTypeName("size_t")]
    public nuint crop_bottom;

    [NativeTypeName("size_t")]
    public nuint crop_left;

    [NativeTypeName("size_t")]
    public nuint crop_right;

    public void* private_ref;

    /// <summary>
    /// Embedded by value, not as a pointer, so its size sets the offsets of duration and
    /// alpha_mode.
    /// </summary>
    public AVChannelLayout ch_layout;

    [NativeTypeName("int64_t")]
    public long duration;

    [NativeTypeName("enum AVAlphaMode")]
    public AVAlphaMode alpha_mode;

    internal unsafe partial struct _data_e__FixedBuffer
    {
        public byte* e0;
        public byte* e1;
        public byte* e2;
        public byte* e3;
        public byte* e4;
        public byte* e5;
        public byte* e6;
        public byte* e7;

        /// <summary>
        /// Pins e0 and indexes from it, which relies on e0 through e7 being laid out consecutively.
        /// The index must be 0 to 7, and nothing here checks it.
        /// </summary>
        public ref byte* this[int index]
        {
            get
            {
                fixed (byte** pThis = &e0)
                {
                    return ref pThis[index];
                }
            }
        }
    }

    [InlineArray(8)]
    internal partial struct _linesize_e__FixedBuffer
    {
        /// <summary>
        /// InlineArray repeats e0 eight times, giving int[8] with bounds-checked element access.
        /// </summary>
        public int e0;
    }

    internal unsafe partial struct _buf_e__FixedBuffer
    {
        public AVBufferRef* e0;
        public AVBufferRef* e1;
        public AVBufferRef* e2;
        public AVBufferRef* e3;
        public AVBufferRef* e4;
        public AVBufferRef* e5;
        public AVBufferRef* e6;
        public AVBufferRef* e7;

        /// <summary>
        /// Uses the same pinning scheme as the data indexer: the eight fields must stay adjacent
        /// and in order, and the index must be 0 to 7.
        /// </summary>
        public ref AVBufferRef* this[int index]
        {
            get
            {
                fixed (AVBufferRef** pThis = &e0)
                {
                    return ref pThis[index];
                }
            }
        }
    }
}
