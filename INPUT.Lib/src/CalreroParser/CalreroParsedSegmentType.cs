/*
 * Segment kinds 0 to 4; None is 0, the default when unset.
 */
namespace INPUT.Lib.CalreroParser;

public enum CalreroParsedSegmentType
{
    None = 0,
    Audio = 1,
    Video = 2,
    Image = 3,
    Gps = 4
}
