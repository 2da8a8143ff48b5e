/*
 * Encoding codes with explicit, gapped numbers; casting a raw code that is not listed gives an
 * unnamed value.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Airship;

public enum AirshipEncoding
{
    None = 0,
    H264 = 3,
    H265 = 5,
    Mjpeg = 16,
    G711Mulaw = 17,
    G726 = 18,
    Aac = 19,
    Mpeg2 = 22,
    Mpeg2Audio = 23,
    G711Alaw = 24,
    G722Adpcm = 25,
}
