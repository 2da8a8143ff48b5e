namespace Norderio.Ffmpeg.native.avutil;

/// <summary>
/// Values match the native enum; NB counts the modes and is not a mode.
/// </summary>
internal enum AVAlphaMode
{
    AVALPHA_MODE_UNSPECIFIED = 0,
    AVALPHA_MODE_PREMULTIPLIED = 1,
    AVALPHA_MODE_STRAIGHT = 2,
    AVALPHA_MODE_NB = 3,
}
