/*
 * Splits a DCR file's data chunk into one temporary file per video or audio stream, then remuxes
 * those files into a single AVI. Carve first runs CarveSegments, which parses frames from the
 * shared Stream and appends each frame's bytes to the writer for its (type, stream id). The
 * ordered segment list then goes to Merge. Merge opens each segment with FFmpeg, copies its
 * streams into the output and restamps every packet from that segment's frame rate.
 */
using Stream = System.IO.Stream;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using INPUT.Lib.CalreroParser.Wave;
using Microsoft.Extensions.Logging.Abstractions;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.DCR;

internal class DcrDataParser(Stream stream, DcrHeader header)
{
    private const double DefaultFrameRate = 20.0;

    public Stream Stream { get; } = stream ?? throw new ArgumentNullException(nameof(stream));
    public DcrHeader Header { get; } = header ?? throw new ArgumentNullException(nameof(header));
    /// <summary>
    /// Data and WavHeader are resolved once at construction, so a header missing either one fails
    /// here rather than during Carve.
    /// </summary>
    private DcrHeader.Chunk Data { get; } = header.Data ?? throw new ArgumentException("File did not define a data chunk.");
    private WavHeader WavHeader { get; } = header.WaveHeader(stream) ?? throw new ArgumentException("File did not define a WAVE format");
    
    public async ValueTask<FileInfo> Carve(DirectoryInfo directory, CancellationToken cancellationToken)
    {
        var segments = CarveSegments(directory, cancellationToken);
        return await Merge(directory, segments, cancellationToken).ConfigureAwait(false);
    }

    private IReadOnlyList<DcrSegment> CarveSegments(DirectoryInfo directory, CancellationToken cancellationToken)
    {
        List<DcrSegment> segments = new();

        using DisposingDictionary<(StreamTypes Type, int Id), BinaryWriter> writers = new();
        // All segment files share one random prefix and are named prefix_Type_Id, so video stream
        // 2 becomes prefix_Video_2. Frames of any other type fall through the switch below and are
        // dropped.
        string prefix = directory.NewRandomFile().Name;

        DcrFrameParser parser = new DcrFrameParser
        {
            BlockAlignment = WavHeader.BlockAlign,
            AudioChannels = Header.AudioChannels(Stream),
        };
        
        // ToList finishes parsing before any copy starts, so the CopyTo calls below, which also
        // read Stream, never run while the parser is still reading it.
        foreach (DcrFrame frame in parser.Parse(Stream, Data, cancellationToken).ToList())
        {
            cancellationToken.ThrowIfCancellationRequested();

            switch (frame.Type)
            {
                case StreamTypes.Video:
                case StreamTypes.Audio:
                    // The factory runs only on the first frame of each (type, stream id) key. It
                    // registers the segment and picks its frame rate: the header's video rate for
                    // video, 20 for audio. It then opens the file, wrapping audio in a
                    // WaveStreamWriter built from the WAVE header.
                    BinaryWriter writer = writers.GetOrAdd((frame.Type, frame.Stream), pair =>
                    {
                        (StreamTypes type, int fileId) = pair;
                        var info = new FileInfo(Path.Combine(directory.FullName, $"{prefix}_{type}_{fileId}"));
                        segments.Add(new DcrSegment(type, fileId, info) { FrameRate = type == StreamTypes.Video ? Header.VideoRate(Stream, fileId) : DefaultFrameRate });
                        var output = info.Create();
                        return type == StreamTypes.Audio ? new WaveStreamWriter(output, WavHeader, false) : new BinaryWriter(output);
                    });
                    
                    Stream.CopyTo(writer.BaseStream, frame.Position, frame.Length);
                    break;
            }
        }

        var files = new List<DcrSegment>();
        // Sorting by the numeric StreamTypes value and then by stream id fixes the order in which
        // Merge adds streams to the AVI. The writers dictionary is disposed when this method
        // returns, before Merge opens the files.
        files.AddRange(segments.OrderBy(x => (int)x.Type).ThenBy(x => x.Index));
        return files;
    }
    
    /// <summary>
    /// Re-declares its positional parameters as init properties so FrameRate can sit beside them
    /// with a default of 20.
    /// </summary>
    private readonly record struct DcrSegment(StreamTypes Type, int Index, FileInfo File)
    {
        public FileInfo File { get; init; } = File;
        public double FrameRate { get; init; } = DefaultFrameRate;
        public int Index { get; init; } = Index;
        public StreamTypes Type { get; init; } = Type;
    }
    
    private static async ValueTask<FileInfo> Merge(DirectoryInfo directory, IReadOnlyList<DcrSegment> segments, CancellationToken cancellationToken)
    {
        FileInfo outputFile = directory.NewRandomFile();

        using var outputFileStream = outputFile.Create();

        using FormatContext output = new(OutputFormat.Avi, outputFileStream);
        var inputs = new List<FormatContext>();

        try
        {
            // Every input is opened and its streams are copied into the output before WriteHeader,
            // because the AVI header needs the full stream list. Output stream numbers follow this
            // order.
            inputs.AddRange(segments.Select(x =>
            {
                FormatContext format = new(x.File);
                format.Streams.ForEach(x => output.CopyStream(x));
                return format;
            }));
            
            if (output.WriteHeader() < 0) /* Negative values indicate failure, while positive numbers (>= 0) indicate success. */
                throw new InvalidOperationException("Failed to write header of merged file.");

            // Maps an input's own stream index to the output. With a one-stream video segment
            // first, the audio segment's stream 0 becomes output stream 1.
            var streamOffset = 0;
            
            for (var i = 0; i < inputs.Count; i++) {
                FormatContext input = inputs[i];
                
                var dts = TimeSpan.Zero;
                // segments[i] matches inputs[i] because both follow the same order. Each packet
                // takes the next 1/FrameRate step, and the count restarts at zero for each input.
                // At 20 fps, packet 3 is stamped 150 ms, converted into the output stream's time
                // base.
                var mon = TimeSpan.FromSeconds(1.0 / segments[i].FrameRate);

                await input.Packets(NullLogger.Instance, cancellationToken).ToAsyncEnumerable().ForEachAsync(packet =>
                {
                    _ = input.Streams[packet.StreamIndex];
                    packet.Pts = packet.Dts = dts.ToLong(output.Streams[packet.StreamIndex + streamOffset].TimeBase);

                    dts += mon;

                    // -1 marks the byte position as unknown, since the input's offsets mean
                    // nothing in the merged file.
                    packet.Position = -1;
                    packet.StreamIndex += streamOffset;
                    output.WriteInterleavedFrame(ref packet).ThrowExceptionIfError();
                }, cancellationToken).ConfigureAwait(false);
                
                streamOffset += input.Streams.Count;
            }

            output.WriteTrailer().ThrowExceptionIfError();
        }
        finally
        {
            // Inputs are disposed even when a write fails. The output context and its file stream
            // are released by their using declarations.
            inputs.ForEach(f => f.Dispose());
        }

        return outputFile;
    }
}
