/*
 * Detects DAT_V2 files by either of two signature pairs and turns each video stream into one
 * segment. It parses the frame headers and the timestamp index, attaches the timestamps and groups
 * frames by stream and audio flag. For each video group it then copies the frame payloads back to
 * back into a new temporary file. Audio groups are skipped.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.CalreroParser.Parsers.DAT_V2;

public class DatV2Parser : IFileFormat
{
    public string Name => "DAT_V2";
    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, a file matches with an I-frame indicator at offset
    /// 1 plus the first index indicator at 0x03FF0000, or with the V2 identifier at offset 0 plus
    /// the second index indicator at that same offset. A null stream returns false.
    /// </summary>
    public bool Supports(Stream stream)
    {
        return stream != null &&
            (CustomParserHelpers.MatchesPattern(stream, DatByteIndicators.IFrameIndicator, 1) &&
            CustomParserHelpers.MatchesPattern(stream, DatByteIndicators.IndexIndicator, 0x03FF0000) ||
            CustomParserHelpers.MatchesPattern(stream, DatByteIndicators.IdentifierV2, 0) &&
            CustomParserHelpers.MatchesPattern(stream, DatByteIndicators.IndexIndicator2, 0x03FF0000));
    }

    /// <summary>
    /// Timestamps are attached before grouping, and only when the index is non-empty; the grouped
    /// lists hold the same frame objects.
    /// </summary>
    private static Dictionary<(int StreamIndex, bool IsAudio), List<CalreroParsedFrame>> BuildSegmentDictionary(List<CalreroParsedFrame> frames, Dictionary<long, DateTime> iFrameTimestampData)
    {
        Dictionary<(int StreamIndex, bool IsAudio), List<CalreroParsedFrame>> segments = [];

        if (iFrameTimestampData is not null && iFrameTimestampData.Count > 0)
        {
            DatIndex.AssignTimestamps(frames, iFrameTimestampData);
        }

        foreach (var frame in frames)
        {
            DatFrameParser.AddFrame(segments, frame);
        }

        return segments;
    }

    private static List<CalreroParsedSegment> BuildSegments(Stream stream, FormatCarvingOptions options)
    {
        List<CalreroParsedSegment> segments = [];

        // ParseFrames searches from the current position, so it runs while the freshly opened
        // stream is still at 0; ParseIndex then seeks to its own offset.
        var frames = DatFrameParser.ParseFrames(stream);
        var timestamps = DatIndex.ParseIndex(stream);

        var byStreamIndex = BuildSegmentDictionary(frames, timestamps);
        foreach (var streamFrames in byStreamIndex)
        {
            options.Cancellation.ThrowIfCancellationRequested();

            // Parse only video segments for now.
            if (streamFrames.Key.IsAudio) continue;

            var frameList = streamFrames.Value;

            FileInfo tempOutputFile = options.TemporaryDirectory.NewRandomFile();
            using FileStream fs = tempOutputFile.Create();

            foreach (var frame in frameList)
            {
                options.Cancellation.ThrowIfCancellationRequested();

                // Records where the frame begins in the concatenated file: lengths 400 and 250
                // give positions 0 and 400, with the next frame at 650.
                frame.BytePosition = fs.Position;

                // ParseFrames always sets both values, so the null-forgiving accesses hold for
                // frames produced there.
                stream.CopyTo(fs, frame.StartOfVideo!.Value, frame.FrameLength!.Value);
            }

            CalreroParsedSegment parsedVideoSegment = new()
            {
                SegmentType = CalreroParsedSegmentType.Video,
                Frames = frameList,
                FileLocation = tempOutputFile.FullName
            };

            segments.Add(parsedVideoSegment);
        }

        return segments;
    }

    /// <summary>
    /// Runs synchronously and wraps its result in a completed task; a missing file throws
    /// FileNotFoundException, and the input stream is disposed only after BuildSegments returns.
    /// </summary>
    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var info) ||
        info is not FileInfo file || !file.Exists)
            throw new FileNotFoundException(Name + " cannot convert.", nodeData.FilePath);

        using Stream stream = file.OpenRead();

        var segments = BuildSegments(stream, options);
        CalreroParseResult result = new(nodeData.FilePath, null)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = segments
        };

        return Task.FromResult(result);
    }
}
