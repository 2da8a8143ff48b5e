/*
 * Parses a psmh box into a read-only list of entries, each pairing an optional timestamp with a
 * 32-bit key. Parse returns a copy of the record that holds the decoded entries, and the list
 * members read from that copy.
 */
using INPUT.Lib.Extensions;
using System.Buffers.Binary;
using System.Xml.Linq;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

namespace INPUT.Lib.CalreroParser.Mpeg4;

public record PsmhAtom : AtomBase<PsmhAtom> , IReadOnlyList<PsmhAtom.Entry>
{
    public readonly record struct Entry(DateTime? Timestamp, UInt32 Key);

    public PsmhAtom(XElement? element = null) : base(element)
    {
    }

    public override ReadOnlyMemory<byte> FourCc => "psmh"u8.ToArray();

    private IReadOnlyList<Entry> Values { get; init; } = [];
    public int Count => Values.Count;

    protected override PsmhAtom Parse(BigEndianReader reader)
    {
        var values = new List<Entry>();
        reader.BaseStream.Position += 14; //reserved bytes
        var entryCount = reader.ReadUInt32();
        // Each entry is 16 bytes: 4 unused bytes, a 4-byte big-endian time at offset 4, a 2-byte
        // millisecond count at offset 8, 2 unused bytes, and the 4-byte key at offset 12.
        var buffer = new byte[4 + 4 + 2 + 4 + 2];
        // The count is checked against the bytes left before anything is read; for example, 3
        // entries need 48 bytes. The uint-by-int product is computed as long, so a large count
        // cannot wrap.
        if (entryCount * buffer.Length > reader.BaseStream.Length - reader.BaseStream.Position)
        {
            throw new InvalidDataException("psmh entry count exceeds the box data.");
        }
        for (uint i = 0; i < entryCount; i++)
        {
            reader.Read(buffer.AsSpan());
            var timestamp = Dates.EpochBe(buffer.AsSpan(4, 4));
            //milliseconds added on to the end of the epoch timestamp.
            if (timestamp.HasValue)
            {
                timestamp = timestamp.Value.AddMilliseconds(BinaryPrimitives.ReadUInt16BigEndian(buffer.AsSpan(8)));
            }
            var value = BinaryPrimitives.ReadUInt32BigEndian(buffer.AsSpan(12));
            values.Add(new Entry(timestamp, value)
            );
        }
        // This instance is left unchanged; only the returned copy carries the entries.
        return this with { Values = values};
    }
    public Entry this[int index] => Values[index];

    public bool Contains(Entry value) => Values.Contains(value);

    public IEnumerator<Entry> GetEnumerator() => Values.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ((System.Collections.IEnumerable)Values).GetEnumerator();
}
