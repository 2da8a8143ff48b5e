/*
 * Recording start causes as a protobuf enum with contiguous values 0 to 15; binary protobuf
 * encodes only the numbers, so renaming a member keeps stored data readable but renumbering one
 * does not.
 */
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Norderio.Model;

[ProtoContract]
public enum RecordingSource
{
    /// <summary>
    /// NotSet is zero, the protobuf default for an unset field.
    /// </summary>
    [ProtoEnum(Name = "RECORDING_SOURCE_NOT_SET")]
    NotSet = 0,

    [ProtoEnum(Name = "RECORDING_SOURCE_BUTTON")]
    Button = 1,

    [ProtoEnum(Name = "RECORDING_SOURCE_REBOOT")]
    Reboot = 2,

    [ProtoEnum(Name = "RECORDING_SOURCE_CLIENT")]
    Client = 3,

    [ProtoEnum(Name = "RECORDING_SOURCE_ERROR")]
    Error = 4,

    [ProtoEnum(Name = "RECORDING_SOURCE_SIGNAL")]
    Signal = 5,

    [ProtoEnum(Name = "RECORDING_SOURCE_GUNSHOT")]
    Gunshot = 6,

    [ProtoEnum(Name = "RECORDING_SOURCE_CONTINUATION")]
    Continuation = 7,

    [ProtoEnum(Name = "RECORDING_SOURCE_VELOCITY")]
    Velocity = 8,

    [ProtoEnum(Name = "RECORDING_SOURCE_ACCELERATION")]
    Acceleration = 9,

    [ProtoEnum(Name = "RECORDING_SOURCE_VIDEO_RECALL")]
    VideoRecall = 10,

    [ProtoEnum(Name = "RECORDING_SOURCE_REMOTE_ACTIVATION")]
    RemoteActivation = 11,

    [ProtoEnum(Name = "RECORDING_SOURCE_LOCATION_ACTIVATION")]
    LocationActivation = 12,

    [ProtoEnum(Name = "RECORDING_SOURCE_WIRELESS_MIC")]
    WirelessMic = 13,

    [ProtoEnum(Name = "RECORDING_SOURCE_POV_DETACH")]
    PovDetach = 14,

    [ProtoEnum(Name = "RECORDING_SOURCE_WATCH_ME")]
    WatchMe = 15
}
