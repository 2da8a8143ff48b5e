using CommunityToolkit.Diagnostics;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.CalreroParser.Utilities.Jpeg2000;

record struct J2KStartOfTile(J2KMarker Marker, int TileIndex, long Length)
{
    /*
     * | MARKER | LEN | TILE # | TILE PART LEN | TP, TPso |
     * | 0xFF90 | 2B  |   2B   |      4B       |    2B    |
     */
    public static J2KStartOfTile Parse(BigEndianReader reader)
    {
        // Taken before the marker is read, so it points at 0xFF90.
        long offset = reader.BaseStream.Position;
        Guard.IsTrue((J2KMarkerType) reader.ReadUInt16() is J2KMarkerType.StartOfTile);
        long length = reader.ReadUInt16();

        ushort tileIndex = reader.ReadUInt16();

        // The tile-part length counts from the SOT marker. When it is zero, the part runs to the
        // end: 12 header bytes plus what remains, minus the final EOC. For example, 100 remaining
        // gives 110.
        long tileLength = reader.ReadUInt32();

        // skip past TP and TPso
        reader.BaseStream.Position += 2;

        // end of all markers, calculate length
        if (tileLength == 0)
            tileLength = reader.BaseStream.Length - reader.BaseStream.Position // current position to end of stream
                       + 12                                                    // read markers
                       - 2;                                                    // ignore the last UInt16 (0xFFD9)

        return new J2KStartOfTile()
               {
                   Marker = new J2KMarker(J2KMarkerType.StartOfTile, offset)
                            {
                                Length = length
                            },
                   TileIndex = tileIndex,
                   Length = tileLength
               };
    }
}
