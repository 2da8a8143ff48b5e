/*
 * Recognises a View Commander executable that carries an embedded archive and extracts its video
 * into a temporary file. Supports needs an eight-byte marker at DataFileStartOffset and the
 * "END-OF-VCA-ARCHIVE" text as the stream's final bytes. Parse reads a channel name just past the
 * archive header. It then runs the frame processor with the "vca_archive" format over the same
 * stream and copies each frame's bytes into the output, recording the new offset and any
 * Unix-seconds timestamp.
 */
using System;
using System.IO;
using System.Linq;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Utilities;
using System.Threading.Tasks;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.ViewCommander;

public class ViewCommanderExeParser(IFileFormatCollection formatCollection, IFrameProcessor frameProcessor)
    : IFileFormat
{
    public string Name { get; } = "View Commander Exe";

    /// <summary>
    /// A null stream is rejected first. The start marker is checked before the end marker.
    /// </summary>
    public bool Supports(Stream stream)
    {
        if (stream is null || !stream.MatchesPattern(DataFileStartIdentifier, DataFileStartOffset))
        {
            return false;
        }

        // 18 is the byte length of "END-OF-VCA-ARCHIVE", so the marker must fill the stream's last
        // 18 bytes.
        return stream.MatchesPattern(DataFileEndIdentifier, stream.Length - 18);
    }

    private static ReadOnlyMemory<byte> DataFileStartIdentifier { get; } = new byte[]
    {
        0x15, 0x05, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00,
    };

    private static ReadOnlyMemory<byte> DataFileEndIdentifier { get; } = "END-OF-VCA-ARCHIVE"u8.ToArray();

    /// <summary>
    /// The start marker must sit at this offset, which is also the base that GetChannelName reads
    /// from.
    /// </summary>
    private const int DataFileStartOffset = 9451312;

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        // The path must resolve to an existing file; a directory or a missing path throws.
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var source)
            || source is not FileInfo { Exists: true } file)
        {
            throw new FileNotFoundException($"{Name} cannot convert.", nodeData.FilePath);
        }

        var formatPattern = formatCollection.GetNamedFormat("vca_archive");
        if (formatPattern is null)
        {
            throw new InvalidOperationException("Could not find vca_archive.aceformat.");
        }

        var output = options.TemporaryDirectory.NewRandomFile();
        using var outputStream = output.Create();
        using var stream = file.OpenRead();

        var segment = new CalreroParsedSegment
        {
            FileLocation = output.FullName,
            SegmentType = CalreroParsedSegmentType.Video,
            ChannelName = GetChannelName(stream),
        };

        // The token is passed to Process and also checked once per frame while frames are copied.
        foreach (var frame in frameProcessor.Process(stream, formatPattern, options.Cancellation).ToList())
        {
            options.Cancellation.ThrowIfCancellationRequested();

            // Convert unix seconds to timestamps.
            var frameTimestamp = frame.FrameIndicator?.VariableBFunction.Invoke.Invoke(stream, frame);
            if (frameTimestamp is not null
                && long.TryParse(frameTimestamp.ToString(), out var frameTimestampLong))
            {
                frame.Timestamp = DateTimeOffset.FromUnixTimeSeconds(frameTimestampLong).UtcDateTime;
            }

            // Frames are laid end to end in the output, each at the output position before its
            // bytes are copied.
            frame.BytePosition = outputStream.Position;
            segment.Frames.Add(frame);
            stream.CopyTo(outputStream, frame.StartOfVideo.Value, frame.FrameLength.Value);
        }

        return Task.FromResult(new CalreroParseResult(nodeData.FilePath)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = [segment],
        });
    }

    /// <summary>
    /// The channel name is the ASCII text starting 528 bytes past DataFileStartOffset. It runs up
    /// to where DistanceBetween.Find locates "00000000", searching within 100 bytes.
    /// </summary>
    private static string GetChannelName(Stream stream)
    {
        const int endOfVcaHeader = DataFileStartOffset + 528;
        stream.Position = endOfVcaHeader;

        var nameLength = DistanceBetween.Find(
            stream,
            endOfVcaHeader,
            100,
            "00000000");

        // A negative result, meaning the pattern was not found, becomes 0: -1 gives a zero-length
        // read and an empty name.
        nameLength = Math.Max(0, nameLength);

        Span<byte> data = stackalloc byte[(int)nameLength];
        // The position is set again because the search may have moved it.
        stream.Position = endOfVcaHeader;
        stream.ReadExactly(data);
        return System.Text.Encoding.ASCII.GetString(data);
    }
}
