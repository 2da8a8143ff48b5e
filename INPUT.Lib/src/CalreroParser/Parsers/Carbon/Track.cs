/*
 * Parses a track block: a 46-byte header whose first four bytes give the id, an eight-byte body
 * size, and an XML body whose resource_name element becomes the track name.
 */
using System.Buffers.Binary;
using System.Xml.XPath;
using CommunityToolkit.HighPerformance.Buffers;

namespace INPUT.Lib.CalreroParser.Parsers.Carbon;

public record Track(long? Offset) : CarbonAtomBase<Track>(Offset)
{
    public const uint Prefix = 0x98765555U;

    protected override Type EqualityContract => typeof(Track);
    public override uint FourCc => Prefix;

    public int Id { get; init; }
    public string? Name { get; init; }

    protected override Track Parse(BinaryReader reader)
    {
        using var trackBlock = SpanOwner<byte>.Allocate(4 + 4 + 38);
        var chunkType = trackBlock.Span[..reader.Read(trackBlock.Span)];
        var blockSize = reader.ReadInt64();
        var end = reader.BaseStream.Position + blockSize;

        string? name = null;
        var document = reader.ReadXml(blockSize);
        // If the body is not XML or has no resource_name, Name stays null; Length still comes from
        // the declared size.
        if (document?.Root?.XPathSelectElement("//resource_name") is { } nameNode) name = nameNode.Value;

        // { id } corresponds to the track's ChunkList's ChannelNumber
        return this with { Id = BinaryPrimitives.ReadInt32LittleEndian(chunkType[..4]), Length = end - Offset.GetValueOrDefault(), Name = name };
    }
}
