/*
 * Codec codes with explicit numbers; Unknown is 0, the default.
 */
namespace INPUT.Lib.CalreroParser.Parsers.FL4.Inputs;

public enum Fl4Codec
{
    Unknown = 0,
    Pcm = 1,
    Mpeg4 = 8,
    H264 = 11
}
