using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;

namespace Norderio.Investigate.Player.Common;

/// <summary>
/// One stream of the opened media, keyed in <see cref="MediaInfo.Streams"/> by its index.
/// </summary>
public sealed class StreamInfo
{
    internal StreamInfo(MediaStream stream)
    {
        StreamIndex = stream.Index;
        CodecType = stream.CodecParameters.CodecType;
        TimeBase = stream.TimeBase;
        FrameRate = stream.AverageFrameRate;
    }

    public int StreamIndex { get; }

    public MediaType CodecType { get; }

    public Rational TimeBase { get; }

    public Rational FrameRate { get; }
}

/// <summary>
/// What the container holds, read when the media is opened.
/// </summary>
public sealed class MediaInfo
{
    internal MediaInfo(FormatContext context)
    {
        StartTime = context.StartTime ?? TimeSpan.Zero;
        Duration = context.Duration;
        Streams = context.Streams.ToDictionary(s => s.Index, s => new StreamInfo(s));
    }

    /// <summary>
    /// The container's start time; positions reported by the player are measured from zero, so
    /// they include it.
    /// </summary>
    public TimeSpan StartTime { get; }

    public TimeSpan? Duration { get; }

    public IReadOnlyDictionary<int, StreamInfo> Streams { get; }
}

/// <summary>
/// The engine's state as the position events report it.
/// </summary>
public sealed class MediaEngineState
{
    /// <summary>
    /// The start time of the playing media; null while nothing is open.
    /// </summary>
    public TimeSpan? PlaybackStartTime { get; internal set; }

    /// <summary>
    /// The decoded audio stream, or -1 without one.
    /// </summary>
    public int AudioStreamIndex { get; internal set; } = -1;

    public int VideoStreamIndex { get; internal set; } = -1;

    /// <summary>
    /// When true while the media opens, the engine stays paused on the first frame; when false it
    /// starts playing.
    /// </summary>
    public bool IsPausing { get; set; } = true;
}
