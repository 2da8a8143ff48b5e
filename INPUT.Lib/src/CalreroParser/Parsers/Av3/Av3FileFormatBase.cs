using CommunityToolkit.Diagnostics;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

public abstract class Av3FileFormatBase : IFileFormat
{
    public string Name => "Av3";

    protected virtual CalreroParsedSegmentType SegmentType => CalreroParsedSegmentType.None;

    public virtual bool Supports(Stream stream)
    {
        // A file is recognised by the ASCII marker "WJ-VR30" at byte offset 572.
        return CustomParserHelpers.MatchesPattern(stream, "WJ-VR30"u8, 572);
    }

    public virtual Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData,
        FormatCarvingOptions options)
    {
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var file) || file is not FileInfo { Exists: true } fi)
            throw new FileNotFoundException(Name + " cannot convert.", nodeData.FilePath);

        var result = new CalreroParseResult(file.FullName, null)
        {
            Detected = true,
            Status = CalreroParseResult.ParseResultStatus.Success
        };
        result.ParsedSegments.AddRange(Parse(options, [fi]));
        return Task.FromResult(result);
    }

    public virtual IEnumerable<CalreroParsedSegment> Parse(FormatCarvingOptions options,
        FileInfo[] inputs)
    {
        // At least one input is required. All inputs are written, in the order given, into a
        // single output file.
        Guard.HasSizeGreaterThanOrEqualTo(inputs, 1);

        var output = options.TemporaryDirectory.NewRandomFile();
        var segment = new CalreroParsedSegment
        {
            SegmentType = SegmentType,
            FileLocation = output.FullName
        };
        using Stream outputStream = output.Create();
        using IDisposable? writer =
            segment.SegmentType == CalreroParsedSegmentType.Audio
                ? new WaveStreamWriter(outputStream, Av3aFormat.WaveHeader)
                : null;
        foreach (var f in inputs)
        {
            options.Cancellation.ThrowIfCancellationRequested();
            // Missing inputs are skipped without an error.
            if (!f.Exists)
                continue;

            using Stream stream = f.OpenRead();
            var frames = ParseFrames(f, outputStream);
            segment.Frames.AddRange(frames.Select((f, i) =>
            {
                // When a later file starts with a video frame whose timestamp equals the last kept
                // frame, the output is cut back to the end of that kept frame. That removes the
                // repeated frame at the file boundary.
                if (i == 0
                    && segment?.SegmentType == CalreroParsedSegmentType.Video
                    && segment.Frames is { Count: > 0 } frames
                    && f.Timestamp == frames[^1].Timestamp)
                {
                    var lastFrame = frames[^1];
                    // 去除重复帧
                    outputStream.SetLength(lastFrame.BytePosition +
                                           lastFrame.FrameLength.GetValueOrDefault());
                    return null;
                }

                return f;
            }).OfType<CalreroParsedFrame>());
        }

        // Indexes are reassigned once at the end, so they stay continuous after dropped duplicates
        // and across files.
        segment.Frames.ForEach((frame, i) => frame.Index = i);
        return [segment];
    }

    protected abstract IEnumerable<CalreroParsedFrame> ParseFrames(FileInfo inputFile, Stream stream);
}
