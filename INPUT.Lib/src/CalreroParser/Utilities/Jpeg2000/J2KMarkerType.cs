/*
 * JPEG 2000 codestream marker codes. The bytes FF 4F read big-endian give 0xFF4F,
 * StartOfCodeStream, while read little-endian they give 0x4FFF, which is no marker.
 */
namespace INPUT.Lib.CalreroParser.Utilities.Jpeg2000;

public enum J2KMarkerType
{
    StartOfCodeStream = 0xff4f,
    Size = 0xff51,
    CodingStyleDefault = 0xff52,
    CodingStyleComponent = 0xff53,
    TilePartLength = 0xff55,
    QuantizationDefault = 0xff5c,
    QuantizationComponent = 0xff5d,
    Comment = 0xff64,
    StartOfTile = 0xff90,
    StartOfData = 0xff93,
    EndOfCodeStream = 0xffd9
}
