/*
 * Recognises VCA archive files and extracts their video into one temporary file. Supports checks a
 * 12-byte identifier at 0x4c and that the index offset points at a "v1005" or "v1600" tag. Parse
 * picks one of two paths. If MjpegIdentifier occurs in the range (300_000, 500_000), the frame
 * processor handles the stream with "vca_archive". Otherwise ProcessH264Frames walks each index
 * block and ParseFrameChunk groups the NAL units after it into frames. Either way, frames are
 * copied in order into the output with their output offsets recorded.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Utilities.H264;
using System.Threading.Tasks;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.ViewCommander;

public class ViewCommanderVcaParser(IFileFormatCollection formatCollection, IFrameProcessor frameProcessor)
    : IFileFormat
{
    public string Name { get; } = "View Commander Archive";

    private static ReadOnlyMemory<byte> Identifier1 { get; } = new byte[]
    {
        0x00, 0x00, 0x00, 0x00,
        0x63, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00,
    };

    private static ReadOnlyMemory<byte> Identifier2 { get; } = "v1005"u8.ToArray();

    private static ReadOnlyMemory<byte> Identifier3 { get; } = "v1600"u8.ToArray();

    private static ReadOnlyMemory<byte> MjpegIdentifier { get; } = new byte[]
    {
        0xff, 0xd8, 0xff, 0xe0,
    };

    private static FuzzyByteArray StartCode { get; } = new byte[]
    {
        0x00, 0x00, 0x01,
    };

    /// <summary>
    /// A null stream, a missing identifier at 0x4c, or an unusable index offset all give false
    /// before any tag is read.
    /// </summary>
    public bool Supports(Stream stream)
    {
        if (stream is null || !stream.MatchesPattern(Identifier1, 0x4c))
        {
            return false;
        }

        // Seek to index.
        var indexStart = ViewCommanderVcaIndex.FindIndexStart(stream);
        // The index offset must be non-negative and leave room for the five-byte version tag.
        if (indexStart < 0 || indexStart > stream.Length - 5)
        {
            return false;
        }

        stream.Position = indexStart;

        Span<byte> buffer = stackalloc byte[5];
        stream.ReadExactly(buffer);

        return buffer.SequenceEqual(Identifier2.Span)
            || buffer.SequenceEqual(Identifier3.Span);
    }

    /// <summary>
    /// Aligns to the first start code within 500 bytes of currentPosition, returning no frames if
    /// none is found. It then consumes one index record per NAL unit, using the record's length to
    /// skip the unit's bytes.
    /// </summary>
    private static List<CalreroParsedFrame> ParseFrameChunk(Stream stream, List<(long length, DateTime timestamp)> frameData, long currentPosition)
    {
        var frames = new List<CalreroParsedFrame>();

        // Attempt to align with a standard slice header.
        stream.Position = currentPosition;
        var alignment = DistanceBetween.Find(
            stream,
            currentPosition,
            500,
            StartCode);

        if (alignment < 0)
        {
            return frames;
        }

        stream.Position = currentPosition + alignment;

        long frameLength = 0;
        var frameKeyframe = false;
        long offset = 0;
        DateTime timestamp = default;

        Span<byte> buffer = stackalloc byte[5];
        foreach (var (length, blockTimestamp) in frameData)
        {
            // Skip start. (0x00, 0x00, 0x01)
            stream.Position += 3;
            // ReadByte returns -1 at end of stream, and the cast turns that into 0xFF. The
            // position then steps back so the header's Offset is the start code's position.
            var headerRaw = (byte)stream.ReadByte();
            stream.Position -= 4;

            var vcaHeader = new NalHeader(headerRaw)
            {
                Offset = stream.Position,
            };

            // For an invalid header, five bytes are read. A version tag means the next index block
            // starts here, so the stream is rewound to it and the chunk ends. Otherwise the record
            // is consumed without a frame.
            if (!vcaHeader.IsValid)
            {
                var tagStart = stream.Position;
                stream.ReadExactly(buffer);
                if (buffer.SequenceEqual(Identifier2.Span)
                    || buffer.SequenceEqual(Identifier3.Span))
                {
                    stream.Position = tagStart;
                    break;
                }

                continue;
            }

            // A negative length, or one running past the stream end, ends the chunk.
            if (length < 0 || length > stream.Length - stream.Position)
            {
                break;
            }

            switch (vcaHeader.Type)
            {
                case NalUnitType.Sps:
                    offset = stream.Position;
                    timestamp = blockTimestamp;
                    frameLength += length;

                    stream.Position += length;
                    continue;
                case NalUnitType.Pps:
                    frameLength += length;

                    stream.Position += length;
                    continue;
                case NalUnitType.IdrFrame:
                    frameLength += length;

                    stream.Position += length;
                    frameKeyframe = true;
                    break;
                case NalUnitType.PFrame:
                    offset = stream.Position;
                    timestamp = blockTimestamp;
                    frameLength = length;

                    stream.Position += length;
                    frameKeyframe = false;
                    break;
                // Any other unit type followed by a version tag rewinds to the tag and returns the
                // frames collected so far.
                default:
                    var start = stream.Position;
                    stream.ReadExactly(buffer);
                    if (buffer.SequenceEqual(Identifier2.Span)
                        || buffer.SequenceEqual(Identifier3.Span))
                    {
                        stream.Position = start;
                        return frames;
                    }
                    break;
            }

            frames.Add(new CalreroParsedFrame
            {
                FrameLength = (uint)frameLength,
                Timestamp = timestamp,
                OriginalOffset = offset,
                StartOfVideo = offset,
                FrameType = frameKeyframe ? CalreroParsedFrame.FrameTypes.I : CalreroParsedFrame.FrameTypes.P,
            });

            // Only the length is reset; offset, timestamp and keyframe flag carry over to the next
            // frame.
            frameLength = 0;
        }

        return frames;
    }

    /// <summary>
    /// Each block length from the table covers an index block at the current position, and that
    /// block's NAL data follows it directly. The next iteration starts wherever ParseFrameChunk
    /// left the stream, which is at the next tag when it stopped on one.
    /// </summary>
    private static List<CalreroParsedFrame> ProcessH264Frames(Stream stream, CancellationToken cancellationToken)
    {
        var frames = new List<CalreroParsedFrame>();

        var frameDataStart = ViewCommanderVcaIndex.FindIndexStart(stream);
        // When FindIndexStart returns -1, GetLengths throws InvalidDataException because -1 is
        // below its fixed start.
        var block = ViewCommanderVcaIndex.GetLengths(stream, frameDataStart);

        stream.Position = frameDataStart;
        foreach (var length in block)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var frameDataKeyLocation = stream.Position;
            // A negative length, or one longer than the rest of the stream, stops reading further
            // blocks.
            if (length < 0 || length > stream.Length - frameDataKeyLocation)
            {
                break;
            }

            var indexFrameData = ViewCommanderVcaIndex.ProcessFrameDataIndex(
                stream: stream,
                streamPosition: stream.Position,
                indexLength: length);

            var currentPosition = frameDataKeyLocation + length;
            var currentFrames = ParseFrameChunk(stream, indexFrameData, currentPosition);

            frames.AddRange(currentFrames);
        }

        return frames;
    }

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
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
        var segment = new CalreroParsedSegment
        {
            FileLocation = output.FullName,
            SegmentType = CalreroParsedSegmentType.Video,
        };

        using var stream = file.OpenRead();
        var frames = new List<CalreroParsedFrame>();
        // The MJPEG check runs on the file itself. The stream is opened separately and used for
        // both frame extraction and copying.
        if (file.ContainsPattern(MjpegIdentifier.Span, (300_000, 500_000)))
        {
            frames = [.. frameProcessor.Process(stream, formatPattern, options.Cancellation)];
        }
        else
        {
            frames = ProcessH264Frames(stream, options.Cancellation);
        }

        foreach (var frame in frames)
        {
            // Frames from the H.264 path already carry index timestamps, which are replaced only
            // when a frame indicator yields a parseable Unix-seconds value.
            var frameTimestamp = frame.FrameIndicator?.VariableBFunction.Invoke.Invoke(stream, frame);
            if (frameTimestamp is not null
                && long.TryParse(frameTimestamp.ToString(), out var frameTimestampLong))
            {
                frame.Timestamp = DateTimeOffset.FromUnixTimeSeconds(frameTimestampLong).UtcDateTime;
            }

            // Output offsets follow the order of the frames list, so each frame's bytes start
            // where the previous frame's ended.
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
}
