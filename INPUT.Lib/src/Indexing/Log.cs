/*
 * Declares source-generated logging extension methods for the indexing code. Each method takes a
 * fixed level, message template and event ID in the range 100201 to 100208. The placeholders in
 * each template are filled from the method parameters of the same name.
 */
using System.Runtime.CompilerServices;

using INPUT.Lib.Models.Framing;

using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Indexing;

internal static partial class Log
{
    [LoggerMessage(
        Level = LogLevel.Error,
        EventId = 100_000 + 201,
        Message = "Bitmap caching service has encountered an unexpected error.")]
    public static partial void Error(this ILogger logger, Exception exception);

    /// <summary>
    /// The caller's member name fills methodName automatically when no argument is given.
    /// </summary>
    [LoggerMessage(
        Level = LogLevel.Warning,
        EventId = 100_000 + 202,
        Message = "{methodName} operation was cancelled")]
    public static partial void WarnCancelled(
        this ILogger logger,
        [CallerMemberName] string methodName = default!);

    [LoggerMessage(
        Level = LogLevel.Information,
        EventId = 100_000 + 203,
        Message = "Could not find frame {StepDirection} from {Frame}")]
    public static partial void InfoCouldNotFindFrame(this ILogger logger, FrameStep stepDirection, Frame frame);

    /// <summary>
    /// The byte position is that of the key frame used to cache the target frame, and it is logged
    /// as a long.
    /// </summary>
    [LoggerMessage(
        Level = LogLevel.Debug,
        EventId = 100_000 + 204,
        Message = "Caching {TargetFrame} with keyFrame {BytePosition}")]
    public static partial void DebugCachingKeyFrame(this ILogger logger, Frame targetFrame, long bytePosition);

    [LoggerMessage(
        Level = LogLevel.Debug,
        EventId = 100_000 + 205,
        Message = "Finished caching {TargetFrame} with keyFrame {BytePosition}")]
    public static partial void DebugFinishedCachingKeyFrame(this ILogger logger, Frame targetFrame, long bytePosition);

    [LoggerMessage(
        Level = LogLevel.Debug,
        EventId = 100_000 + 206,
        Message = "Found {count} frames for frame stepping")]
    public static partial void DebugFoundFrames(this ILogger logger, int count);
    /// <summary>
    /// Logged by the key frame provider just before it falls back to the stream's first frame.
    /// </summary>
    [LoggerMessage(
        Level = LogLevel.Information,
        EventId = 100_000 + 207,
        Message = "No key frame for stream {stream}, using first frame")]
    public static partial void InfoNoKeyFrame(this ILogger logger, int stream);
    /// <summary>
    /// Logged by the key frame provider when even the first-frame fallback returns nothing.
    /// </summary>
    [LoggerMessage(
        Level = LogLevel.Warning,
        EventId = 100_000 + 208,
        Message = "No seekable frame for stream {stream}.")]
    public static partial void ErrorNoFrame(this ILogger logger, int stream);
}
