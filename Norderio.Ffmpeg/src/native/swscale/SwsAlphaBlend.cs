namespace Norderio.Ffmpeg.native.swscale;

internal enum SwsAlphaBlend
{
    SWS_ALPHA_BLEND_NONE = 0,
    SWS_ALPHA_BLEND_UNIFORM = 1,
    SWS_ALPHA_BLEND_CHECKERBOARD = 2,
    SWS_ALPHA_BLEND_NB = 3,
    /// <summary>
    /// MAX_ENUM keeps the C enum 32 bits wide; it is not a blend mode.
    /// </summary>
    SWS_ALPHA_BLEND_MAX_ENUM = 2147483647,
}
