/*
 * Decides whether a set of input nodes can go through a concatenate demuxer: it needs at least two
 * file input nodes whose stream lists match pairwise on every codec-related field. The check runs
 * SequenceEqual with SameCodecComparer against the first file's streams. When the check fails,
 * FieldsEquals builds per-field difference text, which is logged before false is returned.
 */
using System.Globalization;
using System.Linq.Expressions;
using System.Text;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using Microsoft.Extensions.Logging;
using Stream = INPUT.Lib.Models.Stream;

namespace INPUT.Lib.Services;

public class ConcatenateDemuxerService(ILogger<ConcatenateDemuxerService> logger) : IConcatenateDemuxerService
{
    private ILogger Logger { get; } = logger ?? throw new ArgumentNullException(nameof(logger));

    public bool FilesAreTheSameCodec(IReadOnlyList<INodeData> nodes)
    {
        if (nodes.Count == 0)
        {
            return false;
        }

        // This is an exact type match, so a node of any other type, including a subclass of
        // FileInputNodeData, makes the whole set ineligible.
        if (nodes.Any(x => x.GetType() != typeof(FileInputNodeData)))
        {
            return false;
        }

        List<FileInputNodeData> fileNodes = nodes.OfType<FileInputNodeData>().ToList();
        // A single file has nothing to be joined with, so fewer than two files also returns false.
        if (fileNodes.Count <= 1)
        {
            return false;
        }

        // The first file's streams are the reference that every other file is checked against.
        List<Stream> firstStreams = fileNodes[0].Streams.Select(x => x.Stream).ToList();

        // SequenceEqual requires the same stream count and order; e.g. a file with one extra
        // stream fails even when all its other streams match the reference.
        bool equal = fileNodes
            .Skip(1)
            .All(find => firstStreams.SequenceEqual(find.Streams.Select(x => x.Stream), IsSameCodecComparer));
        
        if (!equal)
        {
            // For each stream of the first file, every stream of every mismatching file is
            // compared field by field. A 2-stream reference against one mismatching 2-stream file
            // therefore yields 4 messages, including pairs at different indexes.
            List<string> messages = firstStreams.SelectMany(x => fileNodes
                .Skip(1)
                .Where(file => !firstStreams.SequenceEqual(@file.Streams.Select(a => a.Stream),
                    IsSameCodecComparer)).SelectMany(f => f.Streams.Select(stream =>
                    FieldsEquals(f.Name, x, stream.Stream))))
                .ToList();
            // The whole message list is passed as a single structured value at Information level.
            Logger.LogInformation("Concatenate Demuxer Service not used because: {messages}", messages);
        }
        
        return equal;
    }

    public static string FieldsEquals(string name, Stream left, Stream right)
    {
        // Null on either side yields an empty string rather than a header with no differences.
        if (left == null || right == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        
        sb.AppendLine(CultureInfo.InvariantCulture, $"File Name: {name}");
        
        // Compiles the selector, reads the field from both streams and appends "Name: left !=
        // right" when the default equality for T says the values differ.
        void Compare<T>(Expression<Func<Stream, T>> expression)
        {
            Func<Stream, T> compiled = expression.Compile();
            // Only a direct member access yields a name; any other expression body leaves the
            // label empty.
            string fieldName = expression.Body is MemberExpression m ? m.Member?.Name ?? string.Empty : string.Empty;
            T leftValue = compiled(left);
            T rightValue = compiled(right);
        
            if (!EqualityComparer<T>.Default.Equals(leftValue, rightValue))
            {
                // The header line already makes sb non-empty, so each difference is preceded by ";
                // ".
                if (sb.Length > 0)
                {
                    sb.Append("; ");
                }
                sb.Append(CultureInfo.InvariantCulture, $"{fieldName}: {leftValue} != {rightValue}");
            }
        }
        
        // These are the same fields, in the same order, that SameCodecComparer.Equals checks.
        Compare(x => x.Index);
        Compare(x => x.CodecName);
        Compare(x => x.Profile);
        Compare(x => x.CodecType);
        Compare(x => x.CodecTagString);
        Compare(x => x.CodecTag);
        Compare(x => x.Width);
        Compare(x => x.Height);
        Compare(x => x.HasBFrames);
        Compare(x => x.SampleFormat);
        Compare(x => x.SampleRate);
        Compare(x => x.Channels);
        Compare(x => x.ChannelLayout);
        Compare(x => x.BitsPerSample);
        Compare(x => x.SampleAspectRatio);
        Compare(x => x.DisplayAspectRatio);
        Compare(x => x.PixelFormat);
        Compare(x => x.Level);
        Compare(x => x.ColorRange);
        Compare(x => x.ColorSpace);
        Compare(x => x.TimeBase);
        Compare(x => x.BitRate);
        
        // Ends each entry with a line break after its list of differences.
        sb.AppendLine();
        return sb.ToString();
    }

    /// <summary>
    /// A single shared instance; the comparer holds no state.
    /// </summary>
    public static IEqualityComparer<Stream> IsSameCodecComparer { get; } = new SameCodecComparer();

    private class SameCodecComparer : IEqualityComparer<Stream>
    {
        public bool Equals(Stream? left, Stream? right)
        {
            // Null never matches, not even null against null, so a null stream makes its file fail
            // the check.
            if (left == null || right == null)
            {
                return false;
            }

            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // String fields compare ordinally and case-sensitively, so "H264" and "h264" count as
            // different.
            return left.Index == right.Index &&
                   string.Equals(left.CodecName, right.CodecName, StringComparison.Ordinal) &&
                   string.Equals(left.Profile, right.Profile, StringComparison.Ordinal) &&
                   string.Equals(left.CodecType, right.CodecType, StringComparison.Ordinal) &&
                   string.Equals(left.CodecTagString, right.CodecTagString, StringComparison.Ordinal) &&
                   string.Equals(left.CodecTag, right.CodecTag, StringComparison.Ordinal) &&
                   left.Width == right.Width &&
                   left.Height == right.Height &&
                   left.HasBFrames == right.HasBFrames &&
                   string.Equals(left.SampleFormat, right.SampleFormat, StringComparison.Ordinal) &&
                   left.SampleRate == right.SampleRate &&
                   left.Channels == right.Channels &&
                   string.Equals(left.ChannelLayout, right.ChannelLayout, StringComparison.Ordinal) &&
                   left.BitsPerSample == right.BitsPerSample &&
                   string.Equals(left.SampleAspectRatio, right.SampleAspectRatio, StringComparison.Ordinal) &&
                   string.Equals(left.DisplayAspectRatio, right.DisplayAspectRatio, StringComparison.Ordinal) &&
                   string.Equals(left.PixelFormat, right.PixelFormat, StringComparison.Ordinal) &&
                   left.Level == right.Level &&
                   string.Equals(left.ColorRange, right.ColorRange, StringComparison.Ordinal) &&
                   string.Equals(left.ColorSpace, right.ColorSpace, StringComparison.Ordinal) &&
                   string.Equals(left.TimeBase, right.TimeBase, StringComparison.Ordinal) &&
                   left.BitRate == right.BitRate;
        }

        /// <summary>
        /// Mixes in exactly the fields that Equals checks, so streams that Equals accepts get the
        /// same hash.
        /// </summary>
        public int GetHashCode(Stream obj)
        {
            unchecked
            {
                // Starts from Index and folds in each field by multiplying by 397 and XOR-ing;
                // unchecked lets the multiplication wrap on overflow instead of throwing.
                int hash = obj.Index;
                hash = (hash * 397) ^ (obj.CodecName?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ (obj.Profile?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ (obj.CodecType?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ (obj.CodecTagString?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ (obj.CodecTag?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ obj.Width;
                hash = (hash * 397) ^ obj.Height;
                hash = (hash * 397) ^ obj.HasBFrames.GetHashCode();
                hash = (hash * 397) ^ (obj.SampleFormat?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ obj.SampleRate;
                hash = (hash * 397) ^ obj.Channels.GetHashCode();
                hash = (hash * 397) ^ (obj.ChannelLayout?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ obj.BitsPerSample;
                hash = (hash * 397) ^ (obj.SampleAspectRatio?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ (obj.DisplayAspectRatio?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ (obj.PixelFormat?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ obj.Level;
                hash = (hash * 397) ^ (obj.ColorRange?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ (obj.ColorSpace?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ (obj.TimeBase?.GetHashCode(StringComparison.Ordinal) ?? 0);
                hash = (hash * 397) ^ obj.BitRate.GetHashCode();
                return hash;
            }
        }
    }
}
