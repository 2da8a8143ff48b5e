/*
 * Recognises the executable clip player container and extracts its embedded streams into temporary
 * files. Supports checks two byte signatures at fixed offsets, FindFirstFrame searches for the
 * first frame indicator from a fixed offset, and ExeClipPlayerFrameParser.ParseFrames groups the
 * frames from there. Parse writes each group into its own new file, wrapping audio groups that
 * have a WAV header in a WaveStreamWriter and copying other groups raw, and returns one segment
 * per group.
 */
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Wave;
using ByteArrays = INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding.ByteArrays;

namespace INPUT.Lib.CalreroParser.Parsers.ExeClipPlayer;

public class ExeClipPlayerParser : IFileFormat
{
    private static ReadOnlyMemory<byte> Upx410Identifier { get; } = new byte[]
        { 0x34, 0x2E, 0x31, 0x30, 0x00, 0x55, 0x50, 0x58 };

    private static ReadOnlyMemory<byte> ClipPlayerHeaderIdentifier { get; } = new byte[]
        { 0x01, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x7D, 0x9F, 0x01, 0x00, 0xE8, 0x03 };


    private static FuzzyByteArray FrameIndicator { get; } = new byte[] { 0x15, 0x1D, 0xFF, 0xFF };
    /// <inheritdoc />
    public string Name => "ExeClipPlayer";

    /// <inheritdoc />
    public bool Supports(Stream stream)
    {
        // Both signatures must match, at offsets 987 and 11,604,064.
        return stream.MatchesPattern(Upx410Identifier, 987)
               && stream.MatchesPattern(ClipPlayerHeaderIdentifier, 11604064);
    }

    private static long FindFirstFrame(Stream stream)
    {
        stream.Position = 11604064;
        // Searches up to 35,000,000 bytes past the header offset; a negative distance or an offset
        // at or beyond the end of the stream throws instead of being returned.
        var distance = DistanceBetween.Find(stream, 11604064, 35000000, FrameIndicator);
        var offset = 11604064L + distance;
        if (distance < 0 || offset >= stream.Length)
        {
            throw new InvalidDataException("Could not find the first frame in the ClipPlayer file.");
        }
        return offset;
    }

    /// <inheritdoc />
    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        // A path that cannot be resolved, or that does not point to an existing file, falls
        // through to the FileNotFoundException at the end.
        if (INPUT.Lib.Utilities.PathHelper.TryGetInfo(nodeData.FilePath, out var fileInfo)
            && fileInfo is FileInfo { Exists: true } info)
        {
            var extractedSegments = new List<CalreroParsedSegment>();
            using var stream = info.OpenRead();
            var firstFrameOffset = FindFirstFrame(stream);

            var frameCollections = ExeClipPlayerFrameParser.ParseFrames(stream, firstFrameOffset, options.Cancellation);
            foreach (var streamFrameMapping in frameCollections)
            {
                options.Cancellation.ThrowIfCancellationRequested();
                // Each stream group gets its own temporary file, which the segment references
                // through FileLocation.
                var tempFile = options.TemporaryDirectory.NewRandomFile();
                using var streamWriter = tempFile.Create();
                var isAudio = streamFrameMapping.Key.Item2;
                var frames = streamFrameMapping.Value;
                // Only reference frames carry a channel name, so the segment takes it from the
                // first reference frame in the group and is null if the group has none.
                var wav = new CalreroParsedSegment
                {
                    SegmentType = isAudio ? CalreroParsedSegmentType.Audio : CalreroParsedSegmentType.Video,
                    Frames = frames,
                    FileLocation = tempFile.FullName,
                    ChannelName = frames.FirstOrDefault(f => f.FrameType == CalreroParsedFrame.FrameTypes.Reference)?.ChannelName
                };
                extractedSegments.Add(wav);
                // The header comes from the first frame only, so the whole group is written with
                // that frame's format.
                var wavHeader = frames.FirstOrDefault()?.WavHeaderData;
                if (isAudio && wavHeader is not null)
                {
                    using var writer = new WaveStreamWriter(streamWriter, wavHeader, true);
                    foreach (var frame in frames)
                    {
                        options.Cancellation.ThrowIfCancellationRequested();
                        // BytePosition records where each frame begins in the output file before
                        // its bytes are copied.
                        frame.BytePosition = streamWriter.Position;
                        // Copies FrameLength bytes from StartOfVideo; for 48 kHz audio, that
                        // length already excludes the 16-byte tail.
                        stream.CopyTo(writer.BaseStream, frame.StartOfVideo!.Value, frame.FrameLength!.Value);
                    }
                }
                else
                {
                    foreach (var frame in frames)
                    {
                        options.Cancellation.ThrowIfCancellationRequested();
                        frame.BytePosition = streamWriter.Position;
                        stream.CopyTo(streamWriter, frame.StartOfVideo!.Value, frame.FrameLength!.Value);
                    }
                }
            }

            // All work is done synchronously, and the result is wrapped in a completed task.
            return Task.FromResult(new CalreroParseResult(nodeData.FilePath)
            {
                Status = CalreroParseResult.ParseResultStatus.Success,
                ParsedSegments = extractedSegments
            });
        }

        throw new FileNotFoundException(Name + " cannot convert.", nodeData.FilePath);
    }
}
