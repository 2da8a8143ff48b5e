namespace Norderio.Ffmpeg.native.avcodec;

internal enum AVFieldOrder
{
    /// <summary>
    /// Values mirror the native enum; 0 means unknown, not progressive.
    /// </summary>
    AV_FIELD_UNKNOWN = 0,
    AV_FIELD_PROGRESSIVE = 1,
    AV_FIELD_TT = 2,
    AV_FIELD_BB = 3,
    AV_FIELD_TB = 4,
    AV_FIELD_BT = 5,
}
