/*
 * Works out the time to show for a video frame, for WPF bindings and through IFileDateTimeFinder.
 * When the node is a file node, it first switches to the child stream node whose index matches the
 * frame's stream. A user-set file date-time, if present, becomes the base time and a per-frame
 * offset is added to it. The offset comes from the parsed-timestamp difference, from the PTS, or
 * from the frame index times the milliseconds per frame. Without a user date-time, Convert tries,
 * in order, the adjusted position in seconds, a byte-seek fraction, then the parsed timestamp.
 * GetFileDateTimeFromFrame reverses this by subtracting the same offset.
 */
using System.Globalization;
using System.Windows.Data;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Services;
using INPUT.ViewModels.Nodes;
namespace INPUT.Converters;

public partial class FrameTimeMultiValueConverter : MarkupMultiValueConverter, IFileDateTimeFinder
{
    private IFrameTimeConverter TimeConverter { get; }

    public FrameTimeMultiValueConverter(IFrameTimeConverter frameTimeConverter)
    {
        TimeConverter = frameTimeConverter;
    }

    /// <summary>
    /// Needs no arguments, so markup can create it; the time converter comes from
    /// Locator.GetRequiredService instead.
    /// </summary>
    public FrameTimeMultiValueConverter()
        : this(Locator.GetRequiredService<IFrameTimeConverter>())
    { }

    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Fewer than three values, or values of the wrong types, give Binding.DoNothing, so the
        // binding target keeps its current value.
        if (values is not { Length: >= 3 } || values[0] is not Frame frame || values[1] is not BaseInputNode inputNode || values[2] is not VideoFileInfo file)
        {
            return Binding.DoNothing;
        }

        // Later lookups then read the stream node's metadata and InputFrameRate, not the file
        // node's.
        if (inputNode is FileInputNode fileInputNode
            && fileInputNode.Streams.FirstOrDefault(s => s.Stream.Index == frame.StreamIndex) is { } stream)
        {
            inputNode = stream;
        }

        // A stream index of -1 skips the user-time path, because the PTS and frame-rate lookups
        // both need a real stream.
        if (inputNode.NodeMetadata.GetFileDateTime() is { } userFileDateTime
            && file.Metadata is { } fileMetadata
            && frame.StreamIndex != -1)
        {
            return GetUserTimeStamp(userFileDateTime, frame, inputNode, fileMetadata, TimeConverter);
        }

        // Used only when no timestamp was parsed: 12.5 becomes 00:00:12.5, and negative values
        // fall through.
        if (frame.ParsedTimestamp is null && frame.AdjustedTimePosition is { } time && time >= 0)
        {
            return TimeSpan.FromSeconds(time);
        }

        // In byte seek mode (no duration) the result is a fraction, not a time: 25 percent becomes 0.25.
        if (GetFileNode(inputNode) is { } fileNode && fileNode.Metadata is { } metadata && metadata.SeekMode == SeekMode.Bytes)
        {
            return PercentageFramePositionConverter.GetPercentagePosition(frame, file) is { } percent ? percent / 100.0 : null;
        }

        // Returns the parsed timestamp object itself, not its DateTime.
        if (frame.ParsedTimestamp is { } timestamp)
        {
            return timestamp;
        }

        return Binding.DoNothing;
    }

    /// <summary>
    /// Uses the same node switch and user-time rule as Convert, but returns only a DateTime and
    /// skips the position and byte-seek fallbacks.
    /// </summary>
    public DateTime? GetFrameTime(BaseInputNode inputNode, Frame frame, FfmpegMetadata metadata)
    {
        ArgumentNullException.ThrowIfNull(inputNode);
        ArgumentNullException.ThrowIfNull(frame);
        ArgumentNullException.ThrowIfNull(metadata);

        if (inputNode is FileInputNode fileNode && fileNode.Streams.FirstOrDefault(s => s.Stream.Index == frame.StreamIndex) is { } stream)
        {
            inputNode = stream;
        }

        if (inputNode.NodeMetadata.GetFileDateTime() is { } inputFileTime)
        {
            return GetUserTimeStamp(inputFileTime, frame, inputNode, metadata, TimeConverter);
        }

        if (frame.ParsedTimestamp is { } timestamp)
        {
            return timestamp.Timestamp;
        }

        return null;
    }

    /// <summary>
    /// Inverse of GetUserTimeStamp: given a frame's wall-clock time, it subtracts that frame's
    /// offset. With frameTime 10:00:05 and a PTS offset of 5 s, it returns 10:00:00.
    /// </summary>
    public DateTime GetFileDateTimeFromFrame(BaseInputNode inputNode, Frame frame, FfmpegMetadata metadata, DateTime frameTime)
    {
        if (frame.ParsedTimestamp is { } frameTimestamp && inputNode.NodeMetadata.GetNodeHasUniqueTimestamps() is { } hasUnique)
        {
            if (!hasUnique)
            {
                // When timestamps are not unique, the shift is how far the frame's parsed
                // timestamp lies from the node's original date-time.
                if (frameTimestamp.Timestamp is { } time
                    && inputNode.NodeMetadata.GetOriginalDateTime() is { } originalTime)
                {
                    var difference = time - originalTime;
                    return frameTime - difference;
                }
            }
        }
        if (inputNode.InputFrameRate is null && frame.Pts is { } pts && pts != Norderio.Ffmpeg.Constants.NoPtsValue)
        {
            var converter = TimeConverter;
            var offset = GetTimeSpanFromPts(frame, metadata, pts, converter);
            return frameTime - offset;
        }
        else
        {
            // The shift is index times the milliseconds per frame. At 25 fps (40 ms), index 50
            // gives 2 s; an unknown rate gives 0 ms, so frameTime is returned unchanged.
            var frm = frame.Index;
            var seconds = GetMillisecondsPerFrame(inputNode, metadata, frame);
            TimeSpan duration = TimeSpan.FromMilliseconds(seconds * frm);
            return frameTime - duration;
        }
    }

    /// <summary>
    /// Goes through Convert, so callers can get a DateTime, TimeSpan, double, parsed timestamp
    /// object, null or Binding.DoNothing.
    /// </summary>
    object? IFileDateTimeFinder.GetFrameTime(Frame frame, BaseInputNode node, VideoFileInfo file)
    {
        return Convert(values: [frame, node, file], typeof(object), new object(), CultureInfo.CurrentUICulture);
    }

    private DateTime? GetUserTimeStamp(DateTime userFileDateTime, Frame frame, BaseInputNode inputNode, FfmpegMetadata metadata, IFrameTimeConverter timeConverter)
    {
        // A default base date-time, or a node whose timestamps are marked not unique, is anchored
        // by the parsed-timestamp difference when both values exist; otherwise it falls through.
        if (userFileDateTime == default || inputNode.NodeMetadata.GetNodeHasUniqueTimestamps() is false)
        {
            if (frame.ParsedTimestamp?.Timestamp is { } time
            && (inputNode as IHaveDateMetadata)?.OriginalDateTime is { } origDateTime)
            {
                return userFileDateTime + (time - origDateTime);
            }
        }
        if (inputNode.InputFrameRate is null && frame.Pts is { } pts && pts != Norderio.Ffmpeg.Constants.NoPtsValue)
        {
            var offset = GetTimeSpanFromPts(frame, metadata, pts, timeConverter);
            return userFileDateTime + offset;
        }
        else
        {
            var frm = frame.Index;
            // A negative index has no position in the sequence, so no time is given.
            if (frm < 0)
            {
                return null;
            }
            var seconds = GetMillisecondsPerFrame(inputNode, metadata, frame);
            TimeSpan duration = TimeSpan.FromMilliseconds(seconds * frm);
            return userFileDateTime + duration;
        }
    }

    /// <summary>
    /// An unknown or out-of-range stream index gives TimeSpan.Zero instead of throwing; without a
    /// converter argument, one is taken from Locator.
    /// </summary>
    public static TimeSpan GetTimeSpanFromPts(Frame frame, FfmpegMetadata metadata, long pts, IFrameTimeConverter? timeConverter = null)
    {
        IFrameTimeConverter converter = timeConverter ?? Locator.GetRequiredService<IFrameTimeConverter>();
        if (frame.StreamIndex < 0
            || metadata.Streams is not { } streams
            || frame.StreamIndex >= streams.Count)
        {
            return TimeSpan.Zero;
        }

        var stream = streams[frame.StreamIndex];
        return converter.GetTimeSpanFromPts(stream, pts);
    }

    /// <summary>
    /// Milliseconds per frame: the node's forced input frame rate when set, else the rate of the
    /// frame's stream; 0 when neither is known.
    /// </summary>
    private static double GetMillisecondsPerFrame(BaseInputNode inputNode, FfmpegMetadata metadata, Frame frame)
    {
        var framesPerSecond = inputNode.InputFrameRate
            ?? (metadata.Streams is { } streams && frame.StreamIndex >= 0 && frame.StreamIndex < streams.Count ? streams[frame.StreamIndex].FramesPerSecond : null);

        // For example, 30 fps gives about 33.33 ms; a missing or non-positive rate gives 0.
        return framesPerSecond is > 0 ? 1000.0 / framesPerSecond.Value : 0;
    }

    /// <summary>
    /// Returns a file node as it is, a stream node's parent FileNode, and null for any other node.
    /// </summary>
    internal static FileInputNode? GetFileNode(BaseInputNode bin) => bin is FileInputNode file ? file : bin is StreamInputNode streamNode ? streamNode.FileNode : null;
}
