namespace Norderio.Ffmpeg;

/// <summary>
/// The native log levels (AV_LOG_* in libavutil/log.h).
/// </summary>
public enum NativeLogLevel
{
   Quiet = -8,
   Panic = 0,
   Fatal = 8,
   Error = 16,
   Warning = 24,
   Information = 32,
   Verbose = 40,
   Debug = 48,
   Trace = 56,
}
