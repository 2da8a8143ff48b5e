namespace Norderio.Ffmpeg.Util;

/// <summary>
/// Only a subset of the native pixel formats, so the numbering has gaps; every value must equal the
/// native number, because values are cast directly.
/// </summary>
public enum PixelFormat
{
    None = -1,
    YUV420P = 0,   ///< planar YUV 4:2:0, 12bpp, (1 Cr & Cb sample per 2x2 Y samples)
    YUV422P = 4,   ///< planar YUV 4:2:2, 16bpp, (1 Cr & Cb sample per 2x1 Y samples)
    YUV444P = 5,   ///< planar YUV 4:4:4, 24bpp, (1 Cr & Cb sample per 1x1 Y samples)
    YUV411P = 7,   ///< planar YUV 4:1:1, 12bpp, (1 Cr & Cb sample per 4x1 Y samples)
    /// <summary>
    /// The J formats are full-range variants of the same layout; they are equivalent to the plain
    /// format with the colour range set to JPEG.
    /// </summary>
    YUVJ420P = 12,  ///< planar YUV 4:2:0, 12bpp, full scale (JPEG), deprecated in favor of(AVPixelFormat::YUV420P and setting color_range)
    YUVJ422P = 13,  ///< planar YUV 4:2:2, 16bpp, full scale (JPEG), deprecated in favor of(AVPixelFormat::YUV422P and setting color_range)
    YUVJ444P = 14,  ///< planar YUV 4:4:4, 24bpp, full scale (JPEG), deprecated in favor of(AVPixelFormat::YUV444P and setting color_range)
    BGR24 = 3,     ///< packed RGB 8:8:8, 24bpp, BGRBGR...
	RGBA = 26,  ///< packed RGBA 8:8:8:8, 32bpp, RGBARGBA...
    BGRA = 28,  ///< packed BGRA 8:8:8:8, 32bpp, BGRABGRA...
    RGB32 = BGRA,  ///< AV_PIX_FMT_RGB32: native-endian ARGB, which is BGRA in memory on little-endian machines
    YUV440P = 31,  ///< planar YUV 4:4:0 (1 Cr & Cb sample per 1x2 Y samples)
    YUVJ440P = 32,  ///< planar YUV 4:4:0 full scale (JPEG), deprecated in favor of(AVPixelFormat::YUV440P and setting color_range)
    BGR0 = 121,    ///< packed BGR 8:8:8, 32bpp, BGRXBGRX...   X=unused/undefined
    YUVJ411P = 138 ///< planar YUV 4:1:1, 12bpp, full scale (JPEG), deprecated in favor of(AVPixelFormat::YUV411P and setting color_range)
}
