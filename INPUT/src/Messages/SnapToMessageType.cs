/*
 * Lists snap targets; Unknown is first, so it is the enum's default value.
 */
namespace INPUT.Messages;

public enum SnapToMessageType
{
    Unknown,
    BytePosition,
    FrameType,
    DateTime,
    TimeSpan,
    Frame,
}
