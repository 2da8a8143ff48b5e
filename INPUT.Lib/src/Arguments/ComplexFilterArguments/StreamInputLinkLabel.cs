/*
 * Labels one stream of one input file by its file and stream indexes, giving a bracketed form for
 * filter graphs and a bare form for mapping; equality and hashing rest only on those two strings.
 */
using System;
using Norderio.Ffmpeg.Models;
using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// A child stream of a specific <see cref="File"/> to be used as
/// <see cref="IComplexFilterArgument"/> link labels
/// </summary>
public class StreamInputLinkLabel
    : IFfmpegFilterComplexLinkLabel,
        IReusableLinkLabel
{
    public StreamInputLinkLabel(int inputFileIndex, int streamIndex, StreamTypes streamTypes, Size? videoSize = null)
    {
        // Only the file index is range-checked; the stream index may be negative, and
        // FilterGraphSourceArgument picks labels whose stream index is -1.
        if (inputFileIndex < 0)
            throw new ArgumentException("The file index must be positive", nameof(inputFileIndex));
          
        InputFileIndex = inputFileIndex;
        InputStreamIndex = streamIndex;
        StreamTypes = streamTypes;
        // For file 0, stream 2 this gives FilterLabel [0:2] and MapLabel 0:2.
        FilterLabel = $"[{InputFileIndex}:{streamIndex}]";
        MapLabel = $"{InputFileIndex}:{streamIndex}";
        VideoSize = videoSize;
    }

    public string FilterLabel { get; }

    public string MapLabel { get; }

    public StreamTypes StreamTypes { get; }

    public int InputFileIndex { get; }

    public int InputStreamIndex { get; }

    public Size? VideoSize { get; }

    /// <inheritdoc />
    public override string ToString()
    {
        return FilterLabel;
    }

    private bool Equals(StreamInputLinkLabel other)
    {
        // StreamTypes and VideoSize are ignored, so labels for the same file and stream compare
        // equal whatever their types.
        return string.Equals(FilterLabel, other.FilterLabel, StringComparison.Ordinal) &&
               string.Equals(MapLabel, other.MapLabel, StringComparison.Ordinal);
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        if (obj is null) { return false; }
        if (ReferenceEquals(this, obj)) { return true; }
        if (obj.GetType() != GetType()) { return false; }

        return Equals((StreamInputLinkLabel)obj);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // The hash uses the same two strings as Equals, keeping the two consistent; unchecked lets
        // the multiply wrap on overflow.
        unchecked
        {
            return (FilterLabel?.GetHashCode(StringComparison.Ordinal) ?? 0) * 397
                   ^ (MapLabel?.GetHashCode(StringComparison.Ordinal) ?? 0);
        }
    }
}
