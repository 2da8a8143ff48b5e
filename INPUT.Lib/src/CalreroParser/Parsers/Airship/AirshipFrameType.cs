/*
 * Frame kinds 0 to 3; Unknown is 0, the default.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Airship;

public enum AirshipFrameType
{
    Unknown = 0,
    IFrame = 1,
    PFrame = 2,
    Audio = 3,
}
