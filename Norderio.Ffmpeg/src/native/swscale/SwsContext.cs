using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.swscale;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>SwsContext</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct SwsContext
{
    public AVClass* av_class;

    public void* opaque;

    [NativeTypeName("unsigned int")]
    public uint flags;

    /// <summary>
    /// Two doubles held inline as in the C header; InlineArray keeps the struct's size and later
    /// offsets.
    /// </summary>
    [NativeTypeName("double [2]")]
    public _scaler_params_e__FixedBuffer scaler_params;

    public int threads;

    public SwsDither dither;

    public SwsAlphaBlend alpha_blend;

    public int gamma_flag;

    public int src_w;

    public int src_h;

    public int dst_w;

    public int dst_h;

    /// <summary>
    /// Formats and ranges are plain ints here, as the header declares them, not the enum types.
    /// </summary>
    public int src_format;

    public int dst_format;

    public int src_range;

    public int dst_range;

    public int src_v_chr_pos;

    public int src_h_chr_pos;

    public int dst_v_chr_pos;

    public int dst_h_chr_pos;

    public int intent;

    [InlineArray(2)]
    internal partial struct _scaler_params_e__FixedBuffer
    {
        public double e0;
    }
}
