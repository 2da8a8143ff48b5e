/*
 * Parses one chunk block of a Carbon container into its stream index, media type and frames. After
 * the header, a container marker introduces a table of sub-block sizes: a skipped first block, an
 * optional XML block whose timestamp is given to every frame, then one CarbonFrame per remaining
 * size.
 */
using System.Globalization;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.HighPerformance.Buffers;

namespace INPUT.Lib.CalreroParser.Parsers.Carbon;

public record Chunk(long? Offset) : CarbonAtomBase<Chunk>(Offset)
{
    protected override Type EqualityContract => typeof(Chunk);
    public override uint FourCc => 0x98767777U;

    public int StreamIndex { get; init; }
    public CalreroParsedSegmentType Type { get; init; }
    public IReadOnlyList<CarbonFrame> Frames { get; init; } = [];

    protected override Chunk Parse(BinaryReader reader)
    {
        var streamIndex = reader.ReadInt32();

        var type = reader.ReadByte() switch
        {
            2 => CalreroParsedSegmentType.Video,
            3 => CalreroParsedSegmentType.Audio,
            _ => CalreroParsedSegmentType.None
        };

        reader.BaseStream.Position += 17;
        var frameLength = reader.ReadInt64();
        // The chunk body ends here, counted from just after the length field; Length comes from
        // this value whether or not any frames are read.
        var end = reader.BaseStream.Position + frameLength;

        var frames = new List<CarbonFrame>();
        if (reader.ReadUInt32() == 0xAF10AF01) // Is container?
        {
            var subCount = reader.ReadInt32();
            var available = Math.Min(end, reader.BaseStream.Length) - reader.BaseStream.Position;
            // Each size takes four bytes, so the count must fit before both the chunk end and the
            // stream end; for example, 20 available bytes allow at most 5 sizes.
            Guard.IsBetweenOrEqualTo(subCount, 0L, Math.Max(0L, available) / sizeof(uint));
            Span<long> sizes = new long[subCount];
            for (int i = 0; i < subCount; i++)
                sizes[i] = reader.ReadUInt32();

            Guard.IsGreaterThanOrEqualTo(sizes.Length, 2);

            // Only a first block of 0 or 8 bytes leads to frame parsing. Any other value skips
            // every sub-block and returns no frames, so Segments later drops the chunk.
            if (sizes[0] is 0 or 8)
            {
                reader.BaseStream.Position += sizes[0];

                DateTime? gpsTimestamp = null;

                // Peeks five bytes and rewinds, so the XML is read from its own start.
                var blockPrefix = reader.ReadBytes(5);
                reader.BaseStream.Position -= 5;
                if (blockPrefix.SequenceEqual(OpeningXmlTag))
                    gpsTimestamp = Timestamp(ReadChunkXml(reader.BaseStream, sizes[1]));
                else
                    reader.BaseStream.Position += sizes[1];

                for (int i = 2; i < sizes.Length; i++)
                {
                    var pos = reader.BaseStream.Position;
                    var endOfPos = pos + sizes[i];
                    var frame = new CarbonFrame(pos) { Timestamp = gpsTimestamp }.Parse(reader.BaseStream);

                    frames.Add(frame);

                    // Seeking to the end given by the sizes keeps the next frame aligned, however
                    // many bytes CarbonFrame consumed.
                    reader.BaseStream.Position = endOfPos;
                }
            }
            else
            {
                for (int i = 0; i < sizes.Length; i++)
                {
                    var endOfPos = reader.BaseStream.Position + sizes[i];
                    reader.BaseStream.Position = endOfPos;
                }
            }
        }

        return this with { Length = end - Offset.GetValueOrDefault(), StreamIndex = streamIndex, Type = type, Frames = frames };
    }

    private static byte[] OpeningXmlTag { get; } = new byte[] { 60, 63, 120, 109, 108 };

    private static XDocument ReadChunkXml(Stream stream, long length)
    {
        var available = Math.Max(0L, stream.Length - stream.Position);
        // The buffer is capped by the bytes left in the stream and by int.MaxValue. Read may fill
        // less, so only the filled part is decoded, and parse errors reach the caller.
        using var chunkXmlBlock = SpanOwner<byte>.Allocate((int)Math.Min(Math.Min(length, available), int.MaxValue));
        var chunkXmlSpan = chunkXmlBlock.Span[..stream.Read(chunkXmlBlock.Span)];
        var chunkXml = Encoding.UTF8.GetString(chunkXmlSpan);
        return XDocument.Parse(chunkXml);
    }

    private static DateTime? Timestamp(XDocument document)
    {
        var selectedTime = document.XPathSelectElement("/root/tzt");

        if (selectedTime is null)
            return null;

        // Only the text before the first colon is used, read as invariant seconds. For example,
        // "12.5:x" gives 12500 ms after the Unix epoch, returned as UTC.
        if (!double.TryParse(selectedTime.Value.Split(':').FirstOrDefault(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var time))
            return null;

        var timestamp = DateTimeOffset.FromUnixTimeMilliseconds((long)(time * 1000)).UtcDateTime;

        return timestamp;
    }
}
