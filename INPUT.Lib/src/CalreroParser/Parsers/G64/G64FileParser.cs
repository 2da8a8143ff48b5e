/*
 * Parses one or more G64 streams into segments, one per frame content type, and writes each
 * segment's media to a temporary file. Frames from every input are grouped by content type. The
 * first group of a type detects a parser and opens its output, and later inputs reuse that output,
 * so their frames append to the same segment. A type with no detected parser keeps a placeholder,
 * so detection isn't retried, and is dropped from the result. Writers are disposed when the method
 * returns, after the result list is built.
 */
using System.Text;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

public class G64FileParser : IG64FileParser
{
    public IReadOnlyList<CalreroParsedSegment> Parse(IEnumerable<(string fileName, Stream stream)> files, FormatCarvingOptions options)
    {
        G64StreamOutput ParseFrames(BinaryReader reader, IReadOnlyList<G64Frame> frames)
        {
            var parser = G64StreamParserBase.Detect(reader, frames);

            if (parser is null)
            {
                return new(null, new CalreroParsedSegment(), null);
            }

            var file = options.TemporaryDirectory!.NewRandomFile();

            var output = file.OpenWrite();

            var context = parser.ConfigureOutput(output);

            var segment = new CalreroParsedSegment
            {
                ChannelName = ReadChannelName(reader),
                FileLocation = file.FullName,
                SegmentType = parser.SegmentType,
            };

            return new(context, segment, parser);
        }

        using DisposingDictionary<G64Frame.FrameContentType, G64StreamOutput> streams = new();

        foreach (var (name, stream) in files)
        {
            // Unicode encoding makes ReadChars in ReadChannelName read two-byte characters; the
            // stream is left open for the caller.
            using var reader = new BinaryReader(stream, Encoding.Unicode, true);

            // GroupBy reads every frame before handing out the first group, so the seeking done by
            // parsers below doesn't disturb frame enumeration.
            foreach (var groupedFrames in reader.Frames(options.Cancellation).GroupBy(x => x.ContentType))
            {
                IReadOnlyList<G64Frame> frames =
                [
                    .. (groupedFrames.Key == G64Frame.FrameContentType.Rtp && !streams.ContainsKey(G64Frame.FrameContentType.Rtp)
                        ? groupedFrames.SkipWhile(f => !(f.IsKeyFrame || f.FrameType == 0))
                        : groupedFrames),
                ];

                var (writer, segment, parser) = streams.GetOrAdd(groupedFrames.Key, _ => ParseFrames(reader, frames));

                if (parser is not null)
                {
                    // The stored parser was built from the first input, so a copy is pointed at
                    // the current input's frames and reader.
                    parser = parser with { Frames = frames, Reader = reader };
                    segment.Frames.AddRange(parser.Parse(writer!, options.Cancellation));
                    segment.Rotation = parser.Rotation;
                }
            }
        }

        return streams.Values
            .Where(x => x.Parser is not null)
            .Select(x =>
            {
                var segment = x.Segment;

                if (segment.SegmentType == CalreroParsedSegmentType.Audio)
                {
                    // Audio frames with no timestamp sort first and the rest by ascending
                    // timestamp; for example 5, null, 3 becomes null, 3, 5.
                    segment.Frames.Sort((a, b) =>
                    {
                        if (a.Timestamp == b.Timestamp)
                        {
                            return 0;
                        }

                        if (a.Timestamp is null)
                        {
                            return -1;
                        }

                        if (b.Timestamp is null)
                        {
                            return 1;
                        }

                        return a.Timestamp.Value.CompareTo(b.Timestamp.Value);
                    });
                }

                return segment;
            })
            .ToList();
    }

    internal static string ReadChannelName(BinaryReader reader)
    {
        // A valid FILETIME at offset 30 or 31 anchors the layout, and the name length is read 76
        // bytes after it, so an anchor at 30 puts the length at 106.
        var thumbnailPosition = TryFindFileTime(reader, 30) ?? TryFindFileTime(reader, 31) ?? throw new InvalidDataException("Could not locate a valid FILETIME at 0x1E or 0x1F.");
        reader.BaseStream.Position = thumbnailPosition + 8 + 68;
        var nameLength = reader.ReadInt32();
        if (nameLength < 0)
        {
            throw new InvalidDataException("Invalid channel name length.");
        }

        var remaining = Math.Max(0L, reader.BaseStream.Length - reader.BaseStream.Position);
        // The count is capped by the remaining byte count, and ReadChars returns fewer characters
        // if the stream ends first.
        var name = new string(reader.ReadChars((int)Math.Min(nameLength, remaining)));
        return name;
    }

    private static long? TryFindFileTime(BinaryReader reader, long offset)
    {
        reader.BaseStream.Position = offset;
        var candidate = reader.ReadInt64();

        try
        {
            // FromFileTimeUtc throws for negative or out-of-range values, which is the only check
            // made on the candidate.
            DateTime.FromFileTimeUtc(candidate);
            return offset;
        }
        catch (ArgumentOutOfRangeException)
        {
            return null;
        }
    }
}
