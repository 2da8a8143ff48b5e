namespace Norderio.Ffmpeg.native.avutil;

internal enum AVPictureType
{
    /// <summary>
    /// NONE is 0, so a zeroed frame reports no picture type.
    /// </summary>
    AV_PICTURE_TYPE_NONE = 0,
    AV_PICTURE_TYPE_I = 1,
    AV_PICTURE_TYPE_P = 2,
    AV_PICTURE_TYPE_B = 3,
    AV_PICTURE_TYPE_S = 4,
    AV_PICTURE_TYPE_SI = 5,
    AV_PICTURE_TYPE_SP = 6,
    AV_PICTURE_TYPE_BI = 7,
}
