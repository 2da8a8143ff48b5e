/*
 * Turns a parsed Carbon container into media segments and writes each one to its own temporary
 * file. Segments parses every chunk named by the chunk lists and groups the frames by stream index
 * and type. Carve then calls WriteStream for each segment, which sets the file path and each
 * frame's output position on the returned segments.
 */
using System.Buffers.Binary;
using System.Collections.Concurrent;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Carbon;

internal static class Extensions
{
    public static IReadOnlyList<CalreroParsedSegment> Carve(this CarbonContainer container, Stream input,
        Parsers.FormatBuilder.FormatCarvingOptions options)
    {
        var segments = container.Segments(input, options.Cancellation);

        for (int i = 0; i < segments.Count; i++)
            WriteStream(input, segments[i], options);

        return segments;
    }

    private static void WriteStream(Stream input, CalreroParsedSegment segment,
        Parsers.FormatBuilder.FormatCarvingOptions options)
    {
        var file = options.TemporaryDirectory.NewRandomFile();
        segment.FileLocation = file.FullName;

        const ushort pcm = 0x0007;
        const short channels = 1; // Mono
        const int bitDepth = 8; // 8 Bit
        const int sampleRate = 8000; // 8000 Hz Sample Rate

        using var outputFile = file.Create();
        // Only audio segments get a WaveStreamWriter over the file, and video leaves it null.
        // Because it is declared after outputFile, it is disposed first.
        using var wave = segment.SegmentType == CalreroParsedSegmentType.Audio ? new WaveStreamWriter(outputFile, new WavHeader((WavFormat)pcm, channels, sampleRate, bitDepth), false) : default;
        var writeFrame = segment.SegmentType == CalreroParsedSegmentType.Audio ? CopyAudio : (Action<Stream, Stream, CalreroParsedFrame>)CopyVideo;

        for (int i = 0; i < segment.Frames.Count; i++)
        {
            var frame = segment.Frames[i];
            // The frame's offset in the written file is taken before its bytes are copied.
            frame.BytePosition = outputFile.Position;
            writeFrame(input, outputFile, frame);
        }

        return;
        void CopyVideo(Stream c, Stream output, CalreroParsedFrame frame)
            => c.CopyTo(output, frame.StartOfVideo.GetValueOrDefault(), frame.FrameLength.GetValueOrDefault());

        void CopyAudio(Stream c, Stream output, CalreroParsedFrame frame)
        {
            Span<byte> bytes = stackalloc byte[8];

            c.Position = frame.StartOfVideo.GetValueOrDefault();
            // Walks records whose 8-byte header ends in a two-byte payload length; for example,
            // trailing bytes 0x40 0x01 mean 320 bytes. The loop stops at a zero length or at the
            // frame end.
            while (c.Position < frame.StartOfVideo + frame.FrameLength)
            {
                c.ReadExactly(bytes);

                var length = BinaryPrimitives.ReadUInt16LittleEndian(bytes[^2..]);

                if (length == 0)
                    break;

                c.CopyTo(output, c.Position, length);
            }
        }
    }

    private static IReadOnlyList<CalreroParsedSegment> Segments(this CarbonContainer container, Stream input,
        CancellationToken cancellationToken)
    {
        var streams = new ConcurrentDictionary<(int streamIndex, CalreroParsedSegmentType type), CalreroParsedSegment>();

        // Keys are Id - 1 so they match ChunkList.ChannelNumber. A duplicate Id makes ToDictionary
        // throw.
        var tracks = container.Entries.SelectMany(x => x.Tracks).ToDictionary(x => x.Id - 1);
        foreach (var chunkList in container.Entries.SelectMany(e => e.ChunkLists))
        {
            cancellationToken.ThrowIfCancellationRequested();

            tracks.TryGetValue(chunkList.ChannelNumber, out var track);
            foreach (var chunk in chunkList.Chunks
                         .Select(o => new Chunk(o).Parse(input))
                         .Where(x => x is not null and { Frames.Count: > 0, Type: CalreroParsedSegmentType.Audio or CalreroParsedSegmentType.Video }))
            {
                cancellationToken.ThrowIfCancellationRequested();

                // There is one segment per (stream index, type) pair across all chunk lists. It is
                // named after the track of the list that first creates it, or after the stream
                // index when no track matches.
                var stream = streams.GetOrAdd((chunk.StreamIndex, chunk.Type),
                    key => new CalreroParsedSegment { ChannelName = track?.Name ?? $"{key.streamIndex}", SegmentType = key.type });
                // A missing start becomes -1, and a missing length becomes -1 cast to uint, which
                // is uint.MaxValue.
                stream.Frames.AddRange(chunk.Frames.Select(cf => new CalreroParsedFrame
                {
                    StreamIndex = chunk.StreamIndex, Timestamp = cf.Timestamp, OriginalOffset = cf.FrameStart,
                    StartOfVideo = cf.FrameStart.GetValueOrDefault(-1), FrameLength = (uint)cf.FrameLength.GetValueOrDefault(-1)
                }));
            }
        }

        // Segment order follows the dictionary's enumeration, not the order in which chunks were
        // read.
        return [.. streams.Values];
    }
}
