/*
 * Extracts media from a container that is either a standalone file starting with a 12-byte
 * signature or embedded in an executable. After the signature comes an entry count and a table of
 * 16-byte entries, each holding an 8-byte data offset. Each entry's data begins with a
 * NUL-terminated name. An entry named `item_names.txt` supplies newline-separated channel names;
 * every other entry is demuxed through a subfile source into one temporary file per stream, with
 * per-packet byte positions and timestamps. Parse gathers these segments into a result that is
 * marked Success only if at least one segment was produced.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Text;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.CalreroParser.Parsers.Nov;

public class NovFileFormat(ILogger<NovFileFormat> logger) : IFileFormat
{
    /// <summary>
    /// Signature matched at the start of a standalone file or at the trailer-given offset in an
    /// executable; Parse skips its 12 bytes before reading the entry count.
    /// </summary>
    private static ReadOnlyMemory<byte> NovPattern { get; } =
    new byte[] {
        0x04, 0xbc, 0xee, 0xa9, 0x0d, 0x26, 0xd8, 0xfe,
        0x01, 0x00, 0x00, 0x00
    };

    public string Name => "nov";
    public IEnumerable<string> KnownExtensions => ["nov"];
    public ILogger<NovFileFormat> Logger { get; } = logger ?? throw new ArgumentNullException(nameof(logger));

    public bool Supports(Stream stream)
    {
        if (stream == null)
            return false;

        if (stream.MatchesPattern(NovPattern))
            return true;

        // The last 16 bytes of an executable hold a trailer, and its first 8 bytes give the offset
        // where the signature must appear. The length check keeps the backwards seek inside the
        // stream.
        if (stream.MatchesPattern(ExeContainerData.ExeHeaderBytes) && stream.Length >= 16)
        {
            stream.Seek(-16, SeekOrigin.End);
            using var reader = new BinaryReader(stream, Encoding.Default, true);
            long dataOffset = reader.ReadInt64();
            if (dataOffset >= 0 && stream.MatchesPattern(NovPattern, dataOffset))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the same trailer value that Supports checks. Parse adds it to entry positions to turn
    /// them into positions in the whole file.
    /// </summary>
    private static long ExeNovDataStartOffset(Stream stream)
    {
        stream.Seek(-16, SeekOrigin.End);
        using var reader = new BinaryReader(stream, Encoding.Default, true);
        return reader.ReadInt64();
    }

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var fileSystemInfo) || fileSystemInfo is not FileInfo fileInfo ||
            !fileInfo.Exists)
            throw new FileNotFoundException($"{Name} cannot convert.", nodeData.FilePath);

        // For an executable, `stream` is a slice that starts at the embedded container, so every
        // position below is relative to that slice.
        var (stream, isExecutable) = GetStream(fileInfo);

        using (stream)
        using (var reader = new BinaryReader(stream))
        {
            // compile a queue of segments to parse
            var segments = new List<CalreroParsedSegment>();
            // seek past the magic portion
            stream.Seek(12, SeekOrigin.Begin);
            int discCount = reader.ReadInt32();
            // Each table entry takes 16 bytes, so the count cannot exceed the remaining bytes
            // divided by 16. For example, a 1000-byte stream at position 16 allows at most 61
            // entries.
            if (discCount <= 0 || discCount > (stream.Length - stream.Position) / 16)
                throw new InvalidDataException($"Invalid entry count {discCount} in {Name} file.");
            var blocs = new List<long>(discCount);
            for (int i = 0; i < discCount; i++)
            {
                long bloc = reader.ReadInt64();
                if (bloc < 0 || bloc > stream.Length)
                    throw new InvalidDataException($"Invalid entry offset {bloc} in {Name} file.");
                blocs.Add(bloc);
                // Skips the second 8 bytes of the table entry, which are never used.
                stream.Position += 8;
            }

            // if the file is an exe, use the offset to find the start of the data
            long exeNovStart = 0;
            // A standalone file keeps an offset of 0, so its slice positions and file positions
            // are the same.
            if (isExecutable)
                exeNovStart = ExeNovDataStartOffset(stream);
            // find the start of the data region
            stream.Position = blocs[0];
            // parse each song
            Queue<string> channels = null!;
            for (int i = 0; i < discCount; i++)
            {
                options.Cancellation.ThrowIfCancellationRequested();

                // Reads characters through the reader's default UTF-8 decoding until a NUL.
                // Afterwards the stream sits on the entry's first data byte, which becomes
                // `start`.
                string name = new(CharsUntilNulByte(reader).ToArray());
                long start = stream.Position;
                // An entry's data runs up to the next entry's offset; the last entry runs to the
                // end of the stream.
                long end = i == discCount - 1 ? stream.Length : blocs[i + 1];
                if (name.Equals("item_names.txt", StringComparison.OrdinalIgnoreCase))
                {
                    // parse a list of the names of each bloc item
                    using MemoryStream itemNames = new();
                    stream.CopyTo(itemNames, start, end - start);
                    // The names are kept in a queue and handed out in order, one per later entry
                    // that yields segments. Entries handled before this one get a null channel
                    // name, because `channels` is still null.
                    channels = new Queue<string>(Encoding.ASCII.GetString(itemNames.ToArray())
                        .Split(['\n'], StringSplitOptions.RemoveEmptyEntries));
                    continue;
                }

                try
                {
                    // offset based on start of the executable data in stream
                    long effectiveStart = exeNovStart + start;
                    long effectiveEnd = exeNovStart + end;
                    // The subfile source is built from the file path rather than from the slice,
                    // which is why the trailer offset is added to both bounds.
                    var source = new global::Norderio.Ffmpeg.Sources.SubfileInputFormat(fileInfo)
                        { Start = effectiveStart, End = effectiveEnd };
                    var listOfSegments = GetFfmpegSegmentsFromFile(options.TemporaryDirectory, source, options.Cancellation);
                    // An entry that yields nothing, including one whose demuxing failed with
                    // InvalidDataException, uses up no channel name.
                    if (listOfSegments is not { Count: > 0 })
                        continue;

                    string? channelName = null;
                    channels?.TryDequeue(out channelName);

                    segments.AddRange(listOfSegments.Select(x =>
                    {
                        x.ChannelName = channelName;
                        return x;
                    }));
                }
                finally
                {
                    // Runs even after the `continue` above or an exception, so the next name is
                    // always read from the next entry's offset.
                    stream.Position = end;
                }
            }

            CalreroParseResult result = new(fileInfo.FullName, "Nov") 
                { Status = segments.Count > 0 ? CalreroParseResult.ParseResultStatus.Success : CalreroParseResult.ParseResultStatus.Failure};
            
            result.ParsedSegments.AddRange(segments);
            return Task.FromResult(result);
        }
    }

    /// <summary>
    /// Returns the file stream unchanged when the signature is found there. Otherwise it searches
    /// after the executable header for the signature and wraps the stream in a slice.
    /// </summary>
    private static (Stream Stream, bool Executable) GetStream(FileInfo file)
    {
        // check whether this is a self-extracting archive, or a valid file
        var stream = file.OpenRead();
        if (stream.MatchesPattern(NovPattern))
            return (stream, false);

        // for an executable: find the start of the archive so we can work out our offsets
        long streamStart = stream.GetExeHeaderLength();
        var location = ExeContainerData.FindStartLocation(stream, NovPattern.Span, streamStart);

        // validate that the start of the archive was found
        if (location == -1)
            throw new InvalidOperationException(
                "Could not find the expected start of the NOV file when parsing.");

        // The slice starts 12 bytes, the signature's length, before the found location, so Parse
        // can skip 12 bytes at slice position 0 just as it does for a standalone file.
        return (new SliceStream(stream, location - 12, stream.Length - (location - 12)), true);
    }

    private IReadOnlyList<CalreroParsedSegment>? GetFfmpegSegmentsFromFile(DirectoryInfo tempDirectory,
        global::Norderio.Ffmpeg.Sources.IInputSource source, CancellationToken cancellationToken)
    {
        try
        {
            using var input =
                new global::Norderio.Ffmpeg.Format.FormatContext(source, new global::Norderio.Ffmpeg.Format.DemuxerGlobalOptions());
            List<CalreroParsedSegment> segments = [];
            DateTime? startTime = null;
            // START_TIME is read as Unix milliseconds, so "1000" becomes one second after the
            // epoch in UTC. If it is missing or not a number, every frame timestamp stays null.
            if (input.Metadata.TryGetValue("START_TIME", out var rawStartTime) &&
                long.TryParse(rawStartTime, NumberFormatInfo.InvariantInfo, out long unixTimestamp))
                startTime = DateTimeOffset.FromUnixTimeMilliseconds(unixTimestamp).UtcDateTime;

            foreach (var stream in input.Streams)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var codecId = stream.CodecParameters.CodecId;
                if (codecId == global::Norderio.Ffmpeg.Codec.CodecId.BinText)
                    continue;

                // H.264 and HEVC are written to their raw stream formats by name. Other codecs go
                // to WAV when WAV accepts them, otherwise to the best format found for the codec.
                global::Norderio.Ffmpeg.Format.OutputFormat? outputFormat = codecId switch
                {
                    // some codecs need special handling
                    global::Norderio.Ffmpeg.Codec.CodecId.H264 => "h264",
                    global::Norderio.Ffmpeg.Codec.CodecId.Hevc => "hevc",
                    // all the rest
                    _ => global::Norderio.Ffmpeg.Format.OutputFormat.Wav.Supports([codecId])
                        ? global::Norderio.Ffmpeg.Format.OutputFormat.Wav
                        : global::Norderio.Ffmpeg.Format.OutputFormat.FindBestFormat([codecId])
                };
                if (outputFormat == null)
                    throw new InvalidOperationException($"Could not determine format for {source.Url}");

                // write to file
                var outputPath = tempDirectory.NewRandomFile().FullName;
                using var outputFileStream = File.Create(outputPath);
                using var output = new global::Norderio.Ffmpeg.Format.FormatContext(outputFormat.Value, outputFileStream, false);
                // Each input stream gets its own output file with a single stream, which is why
                // each packet's stream index is set to 0 before it is written.
                var outputStream = output.CopyStream(stream);

                // for mu-law audio we need to indicate our raw stream
                var audioParams = outputStream.CodecParameters;
                var outputCodecId = audioParams.CodecId;
                if (outputCodecId == global::Norderio.Ffmpeg.Codec.CodecId.PcmMulaw)
                {
                    // determine this based on input
                    int sampleRate = audioParams.SampleRate;
#pragma warning disable CA1416
                    int channels = audioParams.Layout.Channels;
#pragma warning restore CA1416
                    // The bit rate is set explicitly from the stream's parameters: 8000 Hz mono at
                    // 8 bits per sample gives 64000.
                    audioParams.BitRate = sampleRate * outputCodecId.GetBitsPerSample() * channels;
                }

                if (output.WriteHeader() < 0)
                    throw new InvalidOperationException("Failed to write header of merged file.");
                // write each packet to our output file
                // we need to maintain a list of the frame positions for each segment so we know where to cut
                var frames = new List<CalreroParsedFrame>();
                // The input is read again from the start for every stream, keeping only that
                // stream's packets, with timestamps converted to the output time base.
                input.Packets(global::Norderio.Ffmpeg.Format.SeekOperation.Start(stream.Index), Logger, cancellationToken)
                    .Where(p => p.StreamIndex == stream.Index)
                    .RescaleTS(stream.TimeBase, outputStream.TimeBase)
                    .ForEach(p =>
                    {
                        // Records the output stream's position just before each packet is handed
                        // to the muxer, together with the start time plus the packet's
                        // presentation time.
                        frames.Add(new CalreroParsedFrame
                        {
                            BytePosition = outputFileStream.Position,
                            Timestamp = startTime + p.Pts.ToTimeSpan(outputStream.TimeBase)
                        });
                        p.StreamIndex = 0;
                        output.WriteFrame(ref p);
                    });
                output.WriteTrailer();

                // we need to know the data for the processing stage
                // this will differ across types
                segments.Add(new CalreroParsedSegment
                {
                    FileLocation = outputPath,
                    Frames = frames,
                    InputTimeBase = outputStream.TimeBase,
                    SegmentType = stream.CodecParameters.CodecType switch
                    {
                        global::Norderio.Ffmpeg.Util.MediaType.Audio => CalreroParsedSegmentType.Audio,
                        global::Norderio.Ffmpeg.Util.MediaType.Video => CalreroParsedSegmentType.Video,
                        _ => CalreroParsedSegmentType.None
                    }
                });
            }

            return segments;
        }
        catch (InvalidDataException)
        {
            // Only InvalidDataException is turned into an empty list, which the caller treats as
            // an entry with no segments. Other exceptions, such as a missing output format,
            // propagate out of Parse.
            return [];
        }
    }

    /// <summary>
    /// Lazily yields characters until a NUL character and consumes that NUL. If the stream ends
    /// first, it throws EndOfStreamException instead of returning a partial name.
    /// </summary>
    internal static IEnumerable<char> CharsUntilNulByte(BinaryReader reader)
    {
        int c;
        while ((c = reader.Read()) != 0)
        {
            if (c < 0)
                throw new EndOfStreamException();
            yield return (char)c;
        }
    }
}
