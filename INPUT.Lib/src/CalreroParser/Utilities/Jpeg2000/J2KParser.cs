/*
 * Walks a JPEG 2000 codestream marker by marker, lazily yielding each marker's type, offset and
 * length. It yields nothing unless the stream starts with the start-of-codestream marker, and it
 * stops at end-of-codestream or when fewer than two bytes remain.
 */
using System.Text;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.CalreroParser.Utilities.Jpeg2000;

public static class J2KParser
{
    public static IEnumerable<J2KMarker> Parse(Stream stream)
    {
        using BigEndianReader reader = new(stream, Encoding.ASCII, true);

        J2KMarkerType type = (J2KMarkerType) reader.ReadUInt16();
        if (type is not J2KMarkerType.StartOfCodeStream)
            yield break;

        while (stream.Position < stream.Length)
        {
            // The two-byte marker code has already been read, so the marker starts two bytes back.
            long offset = stream.Position - 2;

            long length = type switch
                          {
                              J2KMarkerType.StartOfCodeStream => 2, /* SOC+EOC are a constant length */
                              J2KMarkerType.EndOfCodeStream   => 2,
                              J2KMarkerType.StartOfData       => 2,
                              J2KMarkerType.StartOfTile       => ParseSot(reader),
                              _                               => reader.ReadUInt16() + 2
                          };

            yield return new J2KMarker(type, offset)
                             {
                                 Length = length
                             };

            // Seeking from offset and length, not from the current position, lets a consumer read
            // the stream between items.
            stream.Position = offset + length;
            if (stream.Position + 2 > stream.Length)
                yield break;

            type = (J2KMarkerType) reader.ReadUInt16();
            if (type is J2KMarkerType.EndOfCodeStream)
            {
                yield return new J2KMarker(type, stream.Position - 2)
                                 {
                                     Length = 2
                                 };

                yield break;
            }
        }
    }

    internal static long ParseSot(BigEndianReader reader)
    {
        // J2KStartOfTile.Parse reads and checks the marker code itself, so it rewinds over the two
        // bytes already read, and its tile-part length lets Parse jump past the tile data.
        reader.BaseStream.Position -= 2;

        J2KStartOfTile sot = J2KStartOfTile.Parse(reader);

        return sot.Length;
    }
}
