namespace Norderio.Ffmpeg.native.avcodec;

internal enum AVSubtitleType
{
    /// <summary>
    /// Values must match the native enum; 0 means no type.
    /// </summary>
    SUBTITLE_NONE = 0,
    SUBTITLE_BITMAP = 1,
    SUBTITLE_TEXT = 2,
    SUBTITLE_ASS = 3,
}
