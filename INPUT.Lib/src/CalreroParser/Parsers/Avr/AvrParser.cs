/*
 * Converts AVR files, recognised by a header marker at the start and a footer marker 512 bytes
 * before the end. Frame discovery is delegated to the injected frame processor with a named format
 * definition. Frames are grouped by audio flag and stream index, and each group is written to its
 * own temporary file. Audio groups with an MsImaAdpcmHeader are rebuilt as WAVE data by dropping a
 * 4-byte marker from each fixed-size block, while other groups are copied byte for byte. Each
 * written frame's BytePosition is updated to its offset in the new file.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Avr;

public class AvrParser : IFileFormat
{
    public AvrParser(IFileFormatCollection formatCollection, FormatBuilder.IFrameProcessor frameProcessor)
    {
        this.formatCollection = formatCollection;
        this.frameProcessor = frameProcessor;
    }
    public string Name => "AVR";

    private static ReadOnlyMemory<byte> HeaderIdentifier { get; } = "hFfE"u8.ToArray();

    private static ReadOnlyMemory<byte> FooterIdentifier { get; } = "fVfE"u8.ToArray();

    private IFileFormatCollection formatCollection;
    private FormatBuilder.IFrameProcessor frameProcessor;

    public bool Supports(Stream stream)
    {
        // Check for header (the detector hands on the stream where the previous format left it)
        stream.Position = 0;
        if (!stream.MatchesPattern(HeaderIdentifier))
        {
            return false;
        }

        // Check for footer
        stream.Seek(-512, SeekOrigin.End);

        // The footer must start exactly 512 bytes before the end of the stream.
        return stream.MatchesPattern(FooterIdentifier);
    }

    public Task<CalreroParseResult> Parse(NodeData.BaseFileInputNodeData nodeData, FormatBuilder.FormatCarvingOptions options)
    {
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var info) || info is not FileInfo { Exists: true } file)
        {
            throw new InvalidOperationException($"{Name} cannot convert {nodeData.FilePath}");
        }

        // The frame layout comes from the format registered under this name; without it nothing
        // can be carved.
        var format = formatCollection.GetNamedFormat("avr_hffe");

        if (format is null)
        {
            throw new InvalidOperationException($"Could not find aceformat.");
        }

        List<CalreroParsedSegment> segments = new();

        using var stream = file.OpenRead();

        var frames = frameProcessor.Process(stream, format, options.Cancellation).ToList();
        // The first audio frame anywhere in the file decides whether a fallback audio header is
        // created.
        var audioFrame = frames.FirstOrDefault(x => x.FrameType == CalreroParsedFrame.FrameTypes.Audio);

        foreach (var group in frames.GroupBy(f => (IsAudio: f.FrameType == CalreroParsedFrame.FrameTypes.Audio, f.StreamIndex)))
        {
            options.Cancellation.ThrowIfCancellationRequested();

            var randomFile = options.TemporaryDirectory.NewRandomFile();

            using var fileStream = randomFile.Create();

            // A header carried by a frame of this group wins; otherwise a default header is
            // created whenever the file has any audio frame, even for video groups, where the
            // IsAudio check below ignores it.
            var headerData = group.FirstOrDefault(x => x.WavHeaderData is MsImaAdpcmHeader)?.WavHeaderData
                ?? (audioFrame is null ? null : new MsImaAdpcmHeader(1, 8000, 164));

            // Audio groups without a usable header fall through to the raw copy branch.
            if (group.Key.IsAudio && headerData is MsImaAdpcmHeader header)
            {
                // All frames of the group go through this one writer, so the segment file holds
                // one continuous WAVE stream.
                using var writer = new WaveStreamWriter(fileStream, header, true);

                foreach (var frame in group)
                {
                    options.Cancellation.ThrowIfCancellationRequested();

                    ParseMsImaAdpcmChunk(stream, frame, writer, options.Cancellation);
                }
            }
            else
            {
                foreach (var frame in group)
                {
                    options.Cancellation.ThrowIfCancellationRequested();

                    // Frames without a start offset or length are skipped and keep their existing
                    // BytePosition.
                    if (frame is not
                        {
                            StartOfVideo: { } startOfVideo,
                            FrameLength: { } length
                        }) continue;

                    // BytePosition is rewritten to the frame's offset inside the temporary file,
                    // so frames point into the output rather than the source.
                    frame.BytePosition = fileStream.Position;

                    stream.CopyTo(fileStream, startOfVideo, length);
                }
            }

            // Video segments take the channel name of the first Reference frame in the whole file,
            // so every video group gets the same name.
            segments.Add(new()
            {
                Frames = group.ToList(),
                ChannelName = group.Key.IsAudio
                    ? null
                    : frames.FirstOrDefault(f => f.FrameType == CalreroParsedFrame.FrameTypes.Reference)?.ChannelName,
                FileLocation = randomFile.FullName,
                SegmentType = group.Key.IsAudio
                    ? CalreroParsedSegmentType.Audio
                    : CalreroParsedSegmentType.Video,
            });
        }

        return Task.FromResult(new CalreroParseResult(file.FullName)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = segments,
        });
    }

    public static void ParseMsImaAdpcmChunk(Stream stream, CalreroParsedFrame frame, WaveStreamWriter writer, CancellationToken cancellationToken = default)
    {
        // Frames missing either offset or length produce no audio data and leave BytePosition
        // untouched.
        long startOfVideo;

        if (frame.StartOfVideo is { } value1)
        {
            startOfVideo = value1;
        }
        else
        {
            return;
        }

        uint length;

        if (frame.FrameLength is { } value2)
        {
            length = value2;
        }
        else
        {
            return;
        }

        // Example: a length of 336 holds two blocks, while 340 throws before anything is written.
        if (length % 168 is not 0)
        {
            throw new InvalidOperationException($"Expected frame length to be a multiple of 168, got {length}.");
        }

        // BytePosition records where this frame's audio begins in the output, before any block is
        // appended.
        frame.BytePosition = writer.BaseStream.Position;

        // Each 168-byte block must begin with the 4-byte marker checked by Guard, and the 164
        // bytes after it go to the writer; 336 bytes in yield 328 bytes out.
        for (long i = 0; i < length; i += 168)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // An absolute seek per block means the read position never depends on where the
            // previous copy left the stream.
            stream.Seek(startOfVideo + i, SeekOrigin.Begin);

            Guard.IsTrue(stream.MatchesPattern([0x00, 0x01, 0x52, 0x00]), "stream.MatchesPattern([0x00, 0x01, 0x52, 0x00])");

            stream.CopyTo(writer.BaseStream, startOfVideo + i + 4, 164);
        }
    }
}
