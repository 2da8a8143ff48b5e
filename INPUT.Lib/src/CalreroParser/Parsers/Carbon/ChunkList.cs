/*
 * Parses a chunk-list block: a header holding the entry count, the channel number and the offset
 * of the next list, then fixed-size entries that each end in a chunk offset.
 */
using System.Buffers.Binary;

namespace INPUT.Lib.CalreroParser.Parsers.Carbon;

public record ChunkList(long? Offset) : CarbonAtomBase<ChunkList>(Offset)
{
    public const uint Prefix = 0x98766666U;
    protected override Type EqualityContract => typeof(ChunkList);
    public override uint FourCc => Prefix;

    public long? Next { get; init; }
    public int ChannelNumber { get; init; }
    public IReadOnlyList<long> Chunks { get; init; } = [];

    protected override ChunkList Parse(BinaryReader reader)
    {
        var entryCount = reader.ReadInt16();
        var chNumber = reader.ReadInt32();
        reader.BaseStream.Position += 34;

        var nextFileBlock = reader.ReadInt64();

        // Only the last eight bytes of each 26-byte entry are used, read as a little-endian
        // offset.
        Span<byte> chunkEntry = stackalloc byte[2 + 4 + 16 + 4];
        var subFiles = new long[entryCount];

        for (int i = 0; i < entryCount; i++)
        {
            reader.Read(chunkEntry);

            subFiles[i] = BinaryPrimitives.ReadInt64LittleEndian(chunkEntry[^8..]);
        }

        // A negative next offset means there is no further list, so it becomes null.
        return this with { Next = nextFileBlock < 0 ? null : nextFileBlock, Chunks = subFiles, ChannelNumber = chNumber, Length = reader.BaseStream.Position - Offset };
    }
}
