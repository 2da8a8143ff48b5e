/*
 * Signal sources as a protobuf enum; the values are explicit and not contiguous, so the last two
 * members are 7 and 10.
 */
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Norderio.Model;

[ProtoContract]
public enum SignalSource
{
    [ProtoEnum(Name = "SIGNAL_SOURCE_NOT_SET")]
    NotSet = 0,

    [ProtoEnum(Name = "SIGNAL_SOURCE_ASU")]
    Asu = 1,

    [ProtoEnum(Name = "SIGNAL_SOURCE_SPPM")]
    Sppm = 2,

    [ProtoEnum(Name = "SIGNAL_SOURCE_HOLSTER")]
    Holster = 3,

    [ProtoEnum(Name = "SIGNAL_SOURCE_TASER7")]
    Taser7 = 4,

    [ProtoEnum(Name = "SIGNAL_SOURCE_FLEET3_HUB")]
    Fleet3Hub = 7,

    [ProtoEnum(Name = "SIGNAL_SOURCE_TASER10")]
    Taser10 = 10
}
