namespace Norderio.Investigate.Player.Common;

/// <summary>
/// Settings of the demuxer, given to the handlers of MediaInitializing before the input opens.
/// </summary>
public sealed class ContainerConfiguration
{
    /// <summary>
    /// Options handed to the demuxer or protocol, e.g. "user_agent" or "headers" for http.
    /// </summary>
    public Dictionary<string, string> PrivateOptions { get; } = new();

    /// <summary>
    /// A demuxer name that replaces probing; null or empty probes the input.
    /// </summary>
    public string? ForcedInputFormat { get; set; }
}

public sealed class DecoderOptions
{
    /// <summary>
    /// Lets the decoder skip spec-compliance work for speed (the codec's "fast" flag).
    /// </summary>
    public bool EnableFastDecoding { get; set; }
}

/// <summary>
/// The streams and decoding settings chosen by the handlers of MediaOpening.
/// </summary>
public sealed class MediaOptions
{
    /// <summary>
    /// The video stream to show; null picks the container's best video stream.
    /// </summary>
    public StreamInfo? VideoStream { get; set; }

    /// <summary>
    /// The audio stream to decode; null decodes none.
    /// </summary>
    public StreamInfo? AudioStream { get; set; }

    public DecoderOptions DecoderParams { get; } = new();

    public bool UseParallelDecoding { get; set; }

    public bool UseParallelRendering { get; set; }

    public string? SubtitlesSource { get; set; }

    public int SubtitleBlockCache { get; set; }

    public Norderio.Ffmpeg.VideoSyncMethod VideoSyncMethod { get; set; }
}
