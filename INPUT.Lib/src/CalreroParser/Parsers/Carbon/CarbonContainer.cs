/*
 * Recognises and parses the top-level Carbon container at offset 0. It holds a prefix marker, a
 * second marker at a fixed position followed by a header length, and then a chain of archive
 * entries linked through each entry's NextEntry.
 */
using System.Text;
using CommunityToolkit.Diagnostics;

namespace INPUT.Lib.CalreroParser.Parsers.Carbon;

public record CarbonContainer() : CarbonAtomBase<CarbonContainer>(0)
{
    private const uint Prefix = 0x98761111;
    private const uint Data3333 = 0x98763333;
    private const long Data3333Start = 533;
    protected override Type EqualityContract => typeof(CarbonContainer);

    public override uint FourCc => Prefix;

    private readonly IReadOnlyList<ArchiveEntry> _entries = [];
    public IReadOnlyList<ArchiveEntry> Entries
    {
        get => _entries;
        init => _entries = value;
    }

    public static bool Supports(Stream stream)
    {
        // The stream must be long enough to hold the second marker at 533, so at least 537 bytes.
        if (stream.Length < Data3333Start + 4) return false;

        using var reader = new BinaryReader(stream, Encoding.ASCII, true);
        stream.Position = 0x00;
        if (reader.ReadUInt32() != Prefix) return false;

        stream.Position = Data3333Start;
        if (reader.ReadUInt32() != Data3333) return false;

        return true;
    }

    protected override CarbonContainer Parse(BinaryReader reader)
    {
        reader.BaseStream.Position = Data3333Start;
        Guard.IsEqualTo(reader.ReadUInt32(), Data3333);

        var headerLength = reader.ReadInt64();
        // Data begins after the marker, the length field and the header; with a header length of
        // 100, 533 + 4 + 8 + 100 gives 645.
        var dataStart = reader.BaseStream.Position + headerLength;

        reader.BaseStream.Position = dataStart;
        return this with
        {
            Length = dataStart,
            Entries = ParseEntries(reader.BaseStream).ToList()
        };
    }

    private static IEnumerable<ArchiveEntry> ParseEntries(Stream stream)
    {
        while (true)
        {
            var entry = new ArchiveEntry(stream.Position).Parse(stream);
            if (entry is null) break;

            yield return entry;

            // The chain stops at the first entry with no following offset.
            if (entry.NextEntry is not { } next) break;

            stream.Position = next;
        }
    }
}
