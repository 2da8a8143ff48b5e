using System.Formats.Nrbf;
using System.Runtime.Serialization;
using System.Text;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.Vision.Models;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Vision;

/// <summary>
/// A Vision recording starts with an NRBF header record whose map gives where the index starts; the index
/// (<see cref="VisionIndex"/>) lists each stream with the offsets and sizes of its frames in the file. Each stream
/// becomes one segment: its pre-frame, then its frames in index order, audio behind a WAV header made from the
/// stream's wave format. Channels that share a name are told apart by <see cref="IVisionChannelFixupService"/>.
/// </summary>
public class VisionParser(IVisionChannelFixupService channelFixupService) : IFileFormat
{
    public string Name => "Vision";

    /// <summary>
    /// True when the file starts with an NRBF payload whose root record has a map with the index start.
    /// </summary>
    public bool Supports(Stream stream)
    {
        stream.Position = 0;
        if (!NrbfDecoder.StartsWithPayloadHeader(stream))
            return false;

        try
        {
            return VisionMetadataBase.Parse<VisionHeader>(stream).IndexStart is not null;
        }
        catch (Exception e) when (e is SerializationException or NotSupportedException or InvalidCastException or EndOfStreamException or DecoderFallbackException)
        {
            return false;
        }
    }

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var info) || info is not FileInfo { Exists: true } file)
            throw new FileNotFoundException($"{Name} cannot convert.", nodeData.FilePath);

        using var stream = file.OpenRead();
        stream.Position = VisionMetadataBase.Parse<VisionHeader>(stream).IndexStart
                          ?? throw new InvalidDataException("The Vision header gives no index start.");
        var index = VisionMetadataBase.Parse<VisionIndex>(stream).ParseStreams(stream);

        List<CalreroParsedSegment> segments = [.. index.Streams.Select(s => Write(stream, s, options))];
        channelFixupService.FixupChannelNames(segments);

        return Task.FromResult(new CalreroParseResult(file.FullName)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = segments
        });
    }

    private static CalreroParsedSegment Write(Stream input, VisionStream visionStream, FormatCarvingOptions options)
    {
        var output = options.TemporaryDirectory.NewRandomFile();
        var segment = new CalreroParsedSegment
        {
            FileLocation = output.FullName,
            SegmentType = visionStream.SegmentType,
            ChannelName = visionStream.ChannelName,
            FramesPerSecond = visionStream.FramesPerSecond
        };

        using Stream outputStream = output.Create();
        using IDisposable? writer = visionStream.SegmentType == CalreroParsedSegmentType.Audio
            ? new WaveStreamWriter(outputStream,
                new WavHeader(visionStream.WaveFormat, visionStream.Channels ?? 1, visionStream.SamplesPerSecond ?? 0, visionStream.BitsPerSample ?? 0)
                {
                    ByteRate = visionStream.AverageBytesPerSecond ?? 0,
                    BlockAlign = visionStream.BlockAlign ?? 0
                })
            : null;

        // The pre-frame (a missing one writes nothing) goes ahead of the first frame.
        outputStream.Write(visionStream.PreFrame);
        foreach (var (offset, size) in visionStream.Frames)
        {
            options.Cancellation.ThrowIfCancellationRequested();
            segment.Frames.Add(new CalreroParsedFrame
            {
                Index = segment.Frames.Count,
                OriginalOffset = offset,
                BytePosition = outputStream.Position,
                FrameLength = (uint)size
            });
            input.CopyTo(outputStream, offset, size);
        }

        return segment;
    }
}
