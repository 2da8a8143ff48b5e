namespace Norderio.Ffmpeg.native.swscale;

internal enum SwsDither
{
    SWS_DITHER_NONE = 0,
    SWS_DITHER_AUTO = 1,
    SWS_DITHER_BAYER = 2,
    SWS_DITHER_ED = 3,
    SWS_DITHER_A_DITHER = 4,
    SWS_DITHER_X_DITHER = 5,
    SWS_DITHER_NB = 6,
    /// <summary>
    /// MAX_ENUM keeps the C enum 32 bits wide; it is not a dither mode.
    /// </summary>
    SWS_DITHER_MAX_ENUM = 2147483647,
}
