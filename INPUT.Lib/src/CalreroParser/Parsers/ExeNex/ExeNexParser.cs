/*
 * Extracts per-channel video and audio streams from NEX recordings into separate files, with frame
 * metadata, from either a raw data file or one embedded in an executable container. Supports
 * recognises either layout from signatures at fixed offsets, and Parse runs the extraction
 * synchronously. The extraction finds the NEX index and reads channel descriptions from an
 * embedded XML region to set up one output file per channel. It then walks the data region frame
 * by frame, copying video random-access entries and audio payloads into the output for their
 * stream index. Audio outputs whose format IsWav accepts then get a PCM WAV header and a
 * first-frame time from the embedded dates XML, and segments with frames are returned.
 */
using Microsoft.Extensions.Logging;
using CommunityToolkit.HighPerformance.Buffers;
using System.Buffers;
using System.Buffers.Binary;
using System.Globalization;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;
using static INPUT.Lib.CalreroParser.Parsers.CustomParserHelpers;

namespace INPUT.Lib.CalreroParser.Parsers.ExeNex;

public class ExeNexParser(ILogger<ExeNexParser> logger) : IFileFormat
{
    /// <summary>
    /// Required at construction, where a null logger throws ArgumentNullException, so the get-only
    /// property never holds null.
    /// </summary>
    private ILogger<ExeNexParser> Logger { get; } = logger ?? throw new ArgumentNullException(nameof(logger));

    public string Name => "ExeNex";

    /// <summary>
    /// Eight-byte header signatures of the known NEX variants.
    /// GetNexHeaderBytes picks the one that matches the file.
    /// </summary>
    static ReadOnlyMemory<byte> NexHeaderBytesType1 { get; } = new byte[] { 0x56, 0xa8, 0xf1, 0x01, 0x01, 0x00, 0x00, 0x00 }; // TTT3

    static ReadOnlyMemory<byte> NexHeaderBytesType2 { get; } = new byte[] { 0x56, 0xa8, 0xf1, 0x01, 0x02, 0x00, 0x00, 0x00 }; // CTT

    /// <summary>
    /// Marker found 8 bytes into each frame header of the data region.
    /// </summary>
    static ReadOnlyMemory<byte> NexPatternBytes { get; } = new byte[] { 0x22, 0x33, 0x44, 0x01, 0x00, 0x00, 0x00, 0x00 };

    static ReadOnlyMemory<byte> NexStartPattern { get; } = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }; // Start signature for .dat files

    /// <summary>
    /// Maps the human readable tag for a known NEX header variant to its raw header bytes.
    /// </summary>
    static readonly Dictionary<string, ReadOnlyMemory<byte>> _NexHeaderBytes = new()
    {
        { "Type1", NexHeaderBytesType1 },
        { "Type2", NexHeaderBytesType2 }
    };

    /// <summary>
    /// File offset at which a raw data file must carry the frame marker for IsDatNexFile to accept
    /// it.
    /// </summary>
    const int DatHeaderOffset = 0x0FC000;
    /// <summary>
    /// Added, together with the video header's size field, to each random-access entry's stored
    /// data offset to get that payload's position relative to the frame start.
    /// </summary>
    const int HeaderStartOffset = 0x48;

    /// <summary>
    /// Returns an already completed task. Each per-channel output is named by appending its channel
    /// id or stream index to one new random file path in the temporary directory.
    /// </summary>
    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        var inputFile = nodeData.FilePath;
        var outputFile = options.TemporaryDirectory.NewRandomFile().FullName;
        return Task.FromResult(ProcessExeNexFileImpl(inputFile, outputFile, options.Cancellation));
    }

    /// <summary>
    /// The result starts as ErrorEncountered and becomes Success only when the try block finishes
    /// without throwing. Cancellation propagates, any other exception is logged and yields the
    /// error result, and the finally block disposes every output stream opened either way.
    /// </summary>
    private CalreroParseResult ProcessExeNexFileImpl(string inputFile, string outputFile, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(inputFile))
        {
            throw new ArgumentException($"'{nameof(inputFile)}' cannot be null or whitespace.", nameof(inputFile));
        }
        if (string.IsNullOrWhiteSpace(outputFile))
        {
            throw new ArgumentException($"'{nameof(outputFile)}' cannot be null or whitespace.", nameof(outputFile));
        }

        // Open output streams keyed by channel id or stream index; the finally block is
        // responsible for disposing them.
        Dictionary<int, FileStream> outputFileSegments = new();
        CalreroParseResult calreroParseResult = new(inputFile, "CalreroExeNex") { Status = CalreroParseResult.ParseResultStatus.ErrorEncountered };

        try
        {
            FileInfo exeNexFile = new(inputFile);

            using var stream = exeNexFile.OpenRead();
            // Detection moves the stream, so it is rewound before the header variant and container
            // header length are read.
            bool isExeNexFile = IsExeNexFile(stream);
            stream.Seek(0, SeekOrigin.Begin);

            long exeHeaderLength = 0;

            // A raw data file has no container, so it keeps the first variant and a zero header
            // length for the index search.
            ReadOnlyMemory<byte> nexHeaderBytes = NexHeaderBytesType1; // Default for TTT3
            if (isExeNexFile)
            {
                // IsExeNexFile has just found one of the variants at the same offset, so this
                // lookup gets a real key rather than the empty-string fallback.
                var nexHeaderBytesName = GetNexHeaderBytes(stream);
                nexHeaderBytes = _NexHeaderBytes[nexHeaderBytesName];
                exeHeaderLength = ExeContainerData.GetExeHeaderLength(stream);
            }

            // The NEX index starts where the variant's header bytes are found after the container
            // header, and the reads below are relative to that position.
            long nexIndexLocation = ExeContainerData.FindStartLocation(stream, nexHeaderBytes.Span, exeHeaderLength);
            stream.Seek(nexIndexLocation, SeekOrigin.Begin);

            Dictionary<int, CalreroParsedSegment> outputSegments = new();

            // Fallback format for the final WAV headers until an audio stream's first frame
            // supplies its own details.
            AudioHeader audioHeader = new(format: WavFormat.Pcm, sampleRate: 16000, channels: 1, bitsPerSample: 16);
            // leaveOpen keeps the file stream open when the reader is disposed, because the outer
            // using already disposes it.
            using var br = new BinaryReader(stream, Encoding.ASCII, leaveOpen: true);
            {
                // Index layout from its start: date region location and length at 56 and 64, then
                // channel region location and length at 88 and 96, each a little-endian 64-bit
                // value.
                stream.Seek(56, SeekOrigin.Current); // Skip 56 bytes of nex header
                long dateBytesFileLocation = br.ReadInt64();
                long dateBytesFileLength = br.ReadInt64();
                stream.Seek(16, SeekOrigin.Current); // Skip 16 bytes of index header
                long channelBytesFileLocation = br.ReadInt64();
                long channelBytesFileLength = br.ReadInt64();

                // The channel region is an XML document parsed directly through a bounded view of
                // the file.
                using var channelDescriptionStream = new SliceStream(stream, channelBytesFileLocation, channelBytesFileLength);
                var nexChannelDefinitions = XDocument.Load(channelDescriptionStream);

                // Passed by ref, so each GetNexCameraName call sees the value left by the previous
                // channel.
                var currentCameraIndex = 0;
                foreach (var channelDescription in nexChannelDefinitions.ChannelDescriptions())
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    var channelId = channelDescription.Id;
                    // For example, channel id 3 writes to the random output path with "3"
                    // appended.
                    string parsedFileLocation = $"{outputFile}{channelId}";

                    // Names are parsed from the CommonNames element rather than the channel name elements due to this being stored in a generic format,
                    // so that multiple NEX versions can be parsed.
                    var cameraName = channelDescription.GetNexCameraName(nexChannelDefinitions, ref currentCameraIndex);

                    // A camera name from the common names takes priority, and the description's
                    // own name is used only when none is found.
                    CalreroParsedSegment calreroParsedSegment = new()
                    {
                        ChannelName = cameraName ?? channelDescription.Name,
                        FileLocation = parsedFileLocation,
                        SegmentType = GetSegmentTypeFromChannelType(channelDescription.ChannelType)
                    };

                    outputSegments[channelId] = calreroParsedSegment;
                    // FileMode.Create truncates any existing file at that path.
                    outputFileSegments[channelId] = new FileStream(parsedFileLocation, FileMode.Create);
                }

                // Reused buffers for the one-byte type, the one-byte index and the four-byte
                // length in each frame header.
                byte[] streamType = new byte[1];
                byte[] streamIndex = new byte[1];
                byte[] streamLength = new byte[4];

                long startLocation = 1;

                long frameStart;
                // Each pass searches for the next frame marker from the end of the previous frame,
                // and the loop ends when the search reports -1.
                while ((frameStart = ExeContainerData.FindStartLocation(stream, NexPatternBytes.Span, startLocation)) != -1)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // The marker sits 8 bytes into the frame header, so this moves back to the
                    // start of the header.
                    frameStart -= 8;

                    stream.Seek(frameStart + 12, SeekOrigin.Begin);  // 8 bytes Pattern + 4 bytes Frame type
                    // The type byte at header offset 12 selects the branch below: 0 is video, 1 is
                    // audio, and any other value aborts the parse.
                    stream.ReadExactly(streamType);

                    stream.Seek(frameStart + 16, SeekOrigin.Begin);
                    stream.ReadExactly(streamIndex);

                    // After this read the stream is at frameStart + 24, which is where the frame
                    // buffer below begins.
                    stream.Seek(frameStart + 20, SeekOrigin.Begin); // 8 bytes Pattern + 4 bytes Frame type + 4 bytes Frame length + 1 byte Frame Index + 3 bytes padding
                    stream.ReadExactly(streamLength);

                    var frameDataLength = BinaryPrimitives.ReadInt32LittleEndian(streamLength);
                    // The next read takes the payload plus 48 bytes from the current position. A
                    // negative or oversized length throws, which ends the whole parse with the
                    // error result.
                    if (frameDataLength < 0 || stream.Position + frameDataLength + 48 > stream.Length)
                    {
                        throw new InvalidDataException("Frame length exceeds the bounds of the file");
                    }

                    // The offset from the start of the frame (Pattern) + 48 = start of next frame
                    startLocation = frameStart + BinaryPrimitives.ReadInt32LittleEndian(streamLength) + 48;

                    // Buffer offsets are relative to frameStart + 24, not to frameStart. The
                    // pooled buffer is returned when the using scope ends.
                    using var frame = MemoryOwner<byte>.Allocate(BinaryPrimitives.ReadInt32LittleEndian(streamLength) + 48);
                    stream.ReadExactly(frame.Span);

                    if (streamType[0] == 0) // Video Header
                    {
                        // The header size field at buffer offset 12 is needed to locate payloads,
                        // so frames with a zero size or a buffer shorter than 65 bytes are
                        // skipped.
                        var size = BinaryPrimitives.ReadInt32LittleEndian(frame.Span.Slice(12, 4));
                        if (size == 0 || frame.Span.Length < 65)
                        {
                            continue;
                        }

                        // Random Access List
                        var randomAccessCount = BinaryPrimitives.ReadInt32LittleEndian(frame.Span.Slice(64, 4));
                        // Entries are 20 bytes each from buffer offset 68: an 8-byte timestamp, a
                        // frame-type byte at 8, the length at 12 and the data offset at 16.
                        var raOffset = 68;

                        for (var i = 0; i < randomAccessCount; i++)
                        {
                            // Random Access Lists
                            var raLength = BinaryPrimitives.ReadUInt32LittleEndian(frame.Span.Slice(raOffset + 12, 4));
                            // Example: a stored offset of 100 and a header size of 200 give 372.
                            // The payload starts at frameStart + 372 in the file, and after
                            // subtracting 24, at buffer offset 348.
                            var raDataOffset = BinaryPrimitives.ReadInt32LittleEndian(frame.Span.Slice(raOffset + 16, 4)) + HeaderStartOffset + size;

                            var videoOffset = frameStart + raDataOffset;
                            raDataOffset -= 24;

                            // Parse RA header
                            CalreroParsedFrame calreroParsedFrame = new()
                            {
                                OriginalOffset = videoOffset,
                                FrameLength = raLength,
                                StartOfVideo = videoOffset,
                                EndOfVideo = videoOffset + raLength,
                                Timestamp = Dates.EpochLe(frame.Span.Slice(raOffset, 8)),
                                StreamIndex = streamIndex[0],
                                FrameType = frame.Span[raOffset + 8] switch
                                {
                                    0 => CalreroParsedFrame.FrameTypes.Reference,
                                    1 => CalreroParsedFrame.FrameTypes.NonReference,
                                    _ => CalreroParsedFrame.FrameTypes.Unknown
                                }
                            };
                            // Advances to the next entry even when this one is skipped below.
                            raOffset += 20;

                            // Entries with no length, or whose payload would run past the buffer,
                            // are dropped without an error.
                            if (raLength != 0 && raDataOffset + raLength <= frame.Length)
                            {
                                // A stream index missing from the channel descriptions gets a new
                                // video segment and output file on first use.
                                if (!outputSegments.TryGetValue(calreroParsedFrame.StreamIndex, out var currentSegment))
                                {
                                    string segmentFile = $"{outputFile}{calreroParsedFrame.StreamIndex}";
                                    outputSegments[calreroParsedFrame.StreamIndex] = new CalreroParsedSegment
                                    {
                                        SegmentType = CalreroParsedSegmentType.Video,
                                        FileLocation = segmentFile
                                    };
                                    outputFileSegments[calreroParsedFrame.StreamIndex] = new FileStream(segmentFile, FileMode.Create);
                                }

                                // BytePosition records where this payload begins in the extracted
                                // file, read before the write.
                                calreroParsedFrame.BytePosition = outputFileSegments[calreroParsedFrame.StreamIndex].Position;
                                outputSegments[calreroParsedFrame.StreamIndex].Frames.Add(calreroParsedFrame);
                                outputFileSegments[calreroParsedFrame.StreamIndex].Write(frame.Span.Slice(raDataOffset, (int)calreroParsedFrame.FrameLength!.Value));
                            }
                        }
                    }
                    else if (streamType[0] == 1) // Audio Header
                    {
                        // The audio payload starts right after the first 48 buffer bytes, at file
                        // offset frameStart + 72, and spans the whole frame length.
                        CalreroParsedFrame calreroParsedFrame = new()
                        {
                            OriginalOffset = frameStart + 72,
                            FrameType = CalreroParsedFrame.FrameTypes.Audio,
                            FrameLength = (uint)BinaryPrimitives.ReadInt32LittleEndian(streamLength),
                            StartOfVideo = frameStart + 72,
                            StreamIndex = streamIndex[0]
                        };

                        // Unlike the video branch, the new segment is also assigned to
                        // currentSegment, which the Add below relies on.
                        if (!outputSegments.TryGetValue(calreroParsedFrame.StreamIndex, out var currentSegment))
                        {
                            string segmentFile = $"{outputFile}{calreroParsedFrame.StreamIndex}";
                            outputSegments[calreroParsedFrame.StreamIndex] = currentSegment = new CalreroParsedSegment { SegmentType = CalreroParsedSegmentType.Audio, FileLocation = segmentFile };
                            outputFileSegments[calreroParsedFrame.StreamIndex] = new FileStream(segmentFile, FileMode.Create);
                        }

                        // Before the first write to an output, the audio details are read from
                        // buffer bytes 8 to 13, and a WaveStreamWriter with a header for that
                        // codec is created and disposed over it. audioHeader keeps the details of
                        // the most recently started audio stream, and the final loop uses them for
                        // every audio output.
                        if (outputFileSegments[calreroParsedFrame.StreamIndex].Position == 0)
                        {
                            audioHeader = ParseAudioDetails(frame.Span.Slice(8, 6));
                            using var _ = new WaveStreamWriter(outputFileSegments[calreroParsedFrame.StreamIndex], new WavHeader(audioHeader.Codec), true);
                        }

                        calreroParsedFrame.BytePosition = outputFileSegments[calreroParsedFrame.StreamIndex].Position;
                        currentSegment.Frames.Add(calreroParsedFrame);
                        outputFileSegments[calreroParsedFrame.StreamIndex].Write(frame.Span.Slice(48, (int)calreroParsedFrame.FrameLength!.Value));
                    }
                    else
                    {
                        throw new InvalidOperationException("Frame must be either video or audio");
                    }
                }

                // Segments without frames are left out of the result, and every other segment is
                // added to it.
                foreach (var (channelId, segment) in outputSegments)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    if (segment.Frames.Count <= 0)
                    {
                        continue;
                    }

                    // We need to work out which file stream we need to write to.
                    int extractedFilesIndex = segment.Frames[0].StreamIndex;

                    // Calculate timestamps from (wav) headers
                    if (segment.SegmentType.Equals(CalreroParsedSegmentType.Audio) && audioHeader is not null && audioHeader.IsWav())
                    {
                        // The dates region is reloaded for each audio segment and matched against
                        // the dictionary key written as invariant text, so key 2 matches ChannelId
                        // "2".
                        using var sliceStream = new SliceStream(stream, dateBytesFileLocation, dateBytesFileLength);

                        var dates = XDocument.Load(sliceStream);
                        var avChannelContents = dates.AVChannelContent();

                        // Get the timestamp from the first entry that matches the channel ID and holds a valid time
                        foreach (var avChannelContent in avChannelContents.ToList())
                        {
                            if (avChannelContent.ChannelId == channelId.ToString(CultureInfo.InvariantCulture) && DateTime.TryParse(avChannelContent.MinTime, CultureInfo.InvariantCulture, out DateTime firstFrameTime))
                            {
                                // Only the first frame gets a time, converted to UTC. If no entry
                                // matches and parses, its timestamp stays as it was.
                                segment.Frames[0].Timestamp = firstFrameTime.ToUniversalTime();
                                break;
                            }
                        }

                        var waveHeader = new PcmWavHeader(audioHeader.Codec, (short)audioHeader.ChannelCount, audioHeader.SampleRate, audioHeader.BitsPerSample);
                        // Frames are only ever added to the segment keyed by their stream index,
                        // so this is the output of the segment's own key. The header is rebuilt as
                        // a PCM header from the final codec, channel count, sample rate and bits
                        // per sample.
                        using var _ = new WaveStreamWriter(outputFileSegments[extractedFilesIndex], waveHeader, true);
                    }

                    calreroParseResult.ParsedSegments.Add(segment);
                }
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown rather than turned into an error result, and the finally
            // block still disposes the outputs.
            throw;
        }
        catch (Exception e)
        {
            Logger?.LogError(e, "Error processing ExeNex.");
            calreroParseResult.Status = CalreroParseResult.ParseResultStatus.ErrorEncountered;
            return calreroParseResult;
        }
        finally
        {
            // Make sure to close all opened file streams.
            outputFileSegments.ForEach(x =>
            {
                // Disposal errors are swallowed so that one failing stream does not stop the rest
                // from being closed.
                try
                {
                    using var _ = x.Value;
                }
                catch { }
            });
        }

        // Reached only when the try block completed without an exception.
        calreroParseResult.Status = CalreroParseResult.ParseResultStatus.Success;

        return calreroParseResult;
    }

    /// <summary>
    /// Matching ignores case. A null or any other value logs an error and yields None rather than
    /// throwing.
    /// </summary>
    private CalreroParsedSegmentType GetSegmentTypeFromChannelType(string? channelType)
    {
        switch (channelType?.ToUpperInvariant())
        {
            case "VIDEODATA":
                return CalreroParsedSegmentType.Video;
            case "AUDIODATA":
                return CalreroParsedSegmentType.Audio;
            default:
                Logger?.LogError("File stream is not video or audio");
                return CalreroParsedSegmentType.None;
        }
    }

    /// <summary>
    /// Reads three little-endian 16-bit fields: sample rate, channel code and format code. Unknown
    /// codes fall back to mono and PCM, and bits per sample is always 16. Example: 80 3E 03 00 0F
    /// 00 gives 16000 Hz, two channels and A-law.
    /// </summary>
    public static AudioHeader ParseAudioDetails(Span<byte> audioData)
    {
        var sampleRate = BinaryPrimitives.ReadUInt16LittleEndian(audioData.Slice(0, 2));
        var channels = BinaryPrimitives.ReadUInt16LittleEndian(audioData.Slice(2, 2));
        var channelCount = channels switch
        {
            1 => 1,
            3 => 2,
            _ => 1
        };

        var format = BinaryPrimitives.ReadUInt16LittleEndian(audioData.Slice(4, 2));
        var audioFormat = format switch
        {
            2 => WavFormat.Pcm,
            0xf => WavFormat.Alaw,
            _ => WavFormat.Pcm
        };

        return new AudioHeader(format: audioFormat, sampleRate: sampleRate, channels: channelCount, bitsPerSample: 16);
    }

    /// <summary>
    /// Accepts a file that matches the start pattern at offset 0 and shows the frame marker at
    /// DatHeaderOffset. Files no longer than that offset are rejected before seeking, and the
    /// stream is left wherever the last check stopped.
    /// </summary>
    private static bool IsDatNexFile(Stream stream)
    {
        stream.Position = 0;
        if (!CustomParserHelpers.MatchesPattern(stream, NexStartPattern.Span))
        {
            return false;
        }

        if (stream.Length <= DatHeaderOffset)
        {
            return false;
        }

        stream.Seek(DatHeaderOffset, SeekOrigin.Begin);
        return CustomParserHelpers.MatchesPattern(stream, NexPatternBytes.Span);
    }

    /// <summary>
    /// Inspects the bytes at offset 0x100000 of an executable container
    /// and returns the key in <see cref="_NexHeaderBytes"/> whose header bytes appear there.
    /// Returns an empty string when the lead-in doesn't match any known variant.
    /// </summary>
    private static string GetNexHeaderBytes(Stream stream)
    {
        stream.Position = 0;
        if (!CustomParserHelpers.MatchesPattern(stream, ExeContainerData.ExeHeaderBytes))
        {
            return string.Empty;
        }

        if (stream.Length <= 0x100000)
        {
            return string.Empty;
        }

        // The stream is moved back after each failed comparison, so every variant is compared at
        // the same offset.
        stream.Seek(0x100000, SeekOrigin.Begin);
        foreach (var headerBytesItem in _NexHeaderBytes)
        {
            if (CustomParserHelpers.MatchesPattern(stream, headerBytesItem.Value.Span))
            {
                return headerBytesItem.Key;
            }

            stream.Seek(0x100000, SeekOrigin.Begin);
        }

        return string.Empty;
    }

    /// <summary>
    /// Requires the container signature at offset 0, a file longer than 0x100000, one known variant
    /// at 0x100000 and the frame marker at 0x100400. Any failed check returns false, and the stream
    /// is moved back before each variant comparison.
    /// </summary>
    private static bool IsExeNexFile(Stream stream)
    {
        stream.Position = 0;
        if (!CustomParserHelpers.MatchesPattern(stream, ExeContainerData.ExeHeaderBytes))
        {
            return false;
        }

        if (stream.Length <= 0x100000)
        {
            return false;
        }

        stream.Seek(0x100000, SeekOrigin.Begin);
        var foundNexHeaderBytes = false;
        foreach (var headerBytes in _NexHeaderBytes.Values)
        {
            if (CustomParserHelpers.MatchesPattern(stream, headerBytes.Span))
            {
                foundNexHeaderBytes = true;
                break;
            }

            stream.Seek(0x100000, SeekOrigin.Begin);
        }

        if (!foundNexHeaderBytes)
        {
            return false;
        }

        stream.Seek(0x100400, SeekOrigin.Begin);
        return CustomParserHelpers.MatchesPattern(stream, NexPatternBytes.Span);
    }

    /// <summary>
    /// Tries the raw data layout first. A container also needs a frame marker found after its
    /// header with a result above 0, and every check seeks the stream itself, so its position
    /// afterwards depends on the last check.
    /// </summary>
    public bool Supports(Stream stream)
    {
        if (IsDatNexFile(stream))
        {
            return true;
        }

        if (!IsExeNexFile(stream))
        {
            return false;
        }

        stream.Position = 0;
        var exeHeaderLength = ExeContainerData.GetExeHeaderLength(stream);

        var datStart = ExeContainerData.FindStartLocation(stream, NexPatternBytes.Span, exeHeaderLength);
        return datStart > 0;
    }
}
