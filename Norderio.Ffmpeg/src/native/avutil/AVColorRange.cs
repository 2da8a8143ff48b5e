namespace Norderio.Ffmpeg.native.avutil;

internal enum AVColorRange
{
    AVCOL_RANGE_UNSPECIFIED = 0,
    AVCOL_RANGE_MPEG = 1,
    AVCOL_RANGE_JPEG = 2,
    /// <summary>
    /// AVCOL_RANGE_NB counts the ranges; it is not a valid range.
    /// </summary>
    AVCOL_RANGE_NB = 3,
}
