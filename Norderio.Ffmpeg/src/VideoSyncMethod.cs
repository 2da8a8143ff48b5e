namespace Norderio.Ffmpeg;

/// <summary>
/// How video frames are kept in step with their timestamps (ffmpeg's -fps_mode).
/// </summary>
public enum VideoSyncMethod
{
   Auto,
   Drop,
}
