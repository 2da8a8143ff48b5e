using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avcodec;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVSubtitleRect</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVSubtitleRect
{
    public int x;

    public int y;

    public int w;

    public int h;

    public int nb_colors;

    /// <summary>
    /// Four pointers stored as the named fields e0–e3 below, matching uint8_t *[4].
    /// </summary>
    [NativeTypeName("uint8_t *[4]")]
    public _data_e__FixedBuffer data;

    /// <summary>
    /// Row strides in bytes for the matching entries of data.
    /// </summary>
    [NativeTypeName("int [4]")]
    public _linesize_e__FixedBuffer linesize;

    public int flags;

    [NativeTypeName("enum AVSubtitleType")]
    public AVSubtitleType type;

    [NativeTypeName("char *")]
    public sbyte* text;

    [NativeTypeName("char *")]
    public sbyte* ass;

    internal unsafe partial struct _data_e__FixedBuffer
    {
        public byte* e0;
        public byte* e1;
        public byte* e2;
        public byte* e3;

        /// <summary>
        /// There is no bounds check: index must be 0 to 3, or the returned ref points past e3.
        /// </summary>
        public ref byte* this[int index]
        {
            get
            {
                // fixed only yields e0's address; the returned ref stays valid only while the
                // struct does not move, so use it on native or pinned memory.
                fixed (byte** pThis = &e0)
                {
                    return ref pThis[index];
                }
            }
        }
    }

    [InlineArray(4)]
    internal partial struct _linesize_e__FixedBuffer
    {
        public int e0;
    }
}
