using Norderio.Ffmpeg.Util;

namespace Norderio.Investigate.Player.Common;

public sealed class MediaInitializingEventArgs(ContainerConfiguration configuration, string mediaSource) : EventArgs
{
    public ContainerConfiguration Configuration { get; } = configuration;

    public string MediaSource { get; } = mediaSource;
}

public sealed class MediaOpeningEventArgs(MediaOptions options, MediaInfo info, MediaEngine mediaCore) : EventArgs
{
    public MediaOptions Options { get; } = options;

    public MediaInfo Info { get; } = info;

    public MediaEngine MediaCore { get; } = mediaCore;
}

/// <summary>
/// Positions are media times, so they include the media's start time.
/// </summary>
public sealed class PositionChangedEventArgs(MediaEngineState engineState, TimeSpan oldPosition, TimeSpan position) : EventArgs
{
    public MediaEngineState EngineState { get; } = engineState;

    public TimeSpan OldPosition { get; } = oldPosition;

    public TimeSpan Position { get; } = position;
}

/// <summary>
/// A decoded picture about to be shown, in BGRA with <see cref="Stride"/> bytes a row.
/// </summary>
public sealed class RenderingVideoEventArgs(byte[] bitmap, int width, int height, TimeSpan startTime, long pictureNumber,
    long presentationTime, long packetPosition, PictureType pictureType) : EventArgs
{
    public byte[] Bitmap { get; } = bitmap;

    public int Width { get; } = width;

    public int Height { get; } = height;

    public int Stride => Width * 4;

    public TimeSpan StartTime { get; } = startTime;

    /// <summary>
    /// The picture's number counted from the stream's start at its frame rate, e.g. 25 for the
    /// picture at 1 s of a 25 fps stream.
    /// </summary>
    public long PictureNumber { get; } = pictureNumber;

    public long PresentationTime { get; } = presentationTime;

    public long PacketPosition { get; } = packetPosition;

    public PictureType PictureType { get; } = pictureType;
}

public sealed class RenderingAudioEventArgs(TimeSpan startTime, long presentationTime) : EventArgs
{
    public TimeSpan StartTime { get; } = startTime;

    public long PresentationTime { get; } = presentationTime;
}

public class MediaContainerException(string message) : Exception(message);
