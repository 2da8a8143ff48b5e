/*
 * Index metadata record that, once its own class record is decoded, reads the stream table that
 * follows it and returns a copy carrying the parsed streams.
 */
using System.Text;

namespace INPUT.Lib.CalreroParser.Parsers.Vision.Models;

#pragma warning disable CA1812
internal record VisionIndex : VisionMetadataBase
{
    public List<VisionStream> Streams { get; init; } = [];

    public string? SourceDvrName => String("source dvr name");


    public string? DvrType => String("dvr type");

    public bool? HasJ1939 => Value<bool>("has j1939");


    /// <summary>
    /// Reads an Int32 stream count, then for each stream one NRBF class record, an Int32 frame
    /// count and that many Int64 offset and Int64 size pairs. The reader and the decoder share the
    /// stream's position, so these reads must stay in this order. A count of zero or less yields an
    /// empty list.
    /// </summary>
    public VisionIndex ParseStreams(Stream stream)
    {
        using var reader = new BinaryReader(stream, Encoding.ASCII, leaveOpen: true);
        int streamCount = reader.ReadInt32();

        var parsedStreams = new List<VisionStream>();
        for (int i = 0; i < streamCount; i++)
        {
            var stream_ = Parse<VisionStream>(stream);

            int frameCount = reader.ReadInt32();
            if (frameCount < 0)
                throw new InvalidDataException("Frame count must not be negative.");

            // Each frame entry is two 64-bit values; never reserve more than the stream can hold.
            int capacity = stream.CanSeek ?
                (int)Math.Min(frameCount, Math.Max(0L, (stream.Length - stream.Position) / 16)) :
                0;
            var frames = new List<(long offset, int size)>(capacity);
            for (int j = 0; j < frameCount; j++)
            {
                long offset = reader.ReadInt64();
                // A negative stored size is taken by its magnitude before narrowing to int.
                int size = (int)Math.Abs(reader.ReadInt64());
                frames.Add((offset, size));
            }

            parsedStreams.Add(stream_ with { Frames = frames });
        }

        // Returns a new record; this instance keeps its previous Streams.
        return this with { Streams = parsedStreams };
    }
}
