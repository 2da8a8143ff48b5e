/*
 * Payload codes stored as ushort; Unknown is 0.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Qbx;

public enum QBoxPayloadType : ushort
{
    Unknown = 0,
    PFrame = 2,
    SpsAndPps = 3,
    Frame = 6,
}
