namespace Norderio.Ffmpeg.native.avcodec;

internal enum AVPictureStructure
{
    /// <summary>
    /// Values must match the native enum; 0 is unknown, and the two single-field values come before
    /// the full frame.
    /// </summary>
    AV_PICTURE_STRUCTURE_UNKNOWN = 0,
    AV_PICTURE_STRUCTURE_TOP_FIELD = 1,
    AV_PICTURE_STRUCTURE_BOTTOM_FIELD = 2,
    AV_PICTURE_STRUCTURE_FRAME = 3,
}
