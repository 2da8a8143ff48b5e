/*
 * Recorder states 0 to 4 as a protobuf enum; an unset field reads back as NotSet, which is zero.
 */
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Norderio.Model;

[ProtoContract]
public enum DvrState
{
    [ProtoEnum(Name = "DVR_STATE_NOT_SET")]
    NotSet = 0,

    [ProtoEnum(Name = "DVR_STATE_IDLE")]
    Idle = 1,

    [ProtoEnum(Name = "DVR_STATE_BUFFERING")]
    Buffering = 2,

    [ProtoEnum(Name = "DVR_STATE_RECORDING")]
    Recording = 3,

    [ProtoEnum(Name = "DVR_STATE_TRANSITIONING")]
    Transitioning = 4
}
