/*
 * Camera mount positions as a protobuf enum; binary protobuf carries only the numbers, so they
 * must stay fixed, while the Name strings give the schema names.
 */
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Norderio.Model;

[ProtoContract]
public enum CameraMountPositionType
{
    /// <summary>
    /// Zero is the protobuf default, so an unset position reads back as MountPositionNotSet.
    /// </summary>
    [ProtoEnum(Name = "MOUNT_POSITION_NOT_SET")]
    MountPositionNotSet = 0,

    [ProtoEnum(Name = "MOUNT_POSITION_FRONT")]
    MountPositionFront = 1,

    [ProtoEnum(Name = "MOUNT_POSITION_INTERIOR")]
    MountPositionInterior = 2,

    [ProtoEnum(Name = "MOUNT_POSITION_REAR")]
    MountPositionRear = 3,

    [ProtoEnum(Name = "MOUNT_POSITION_LEFT")]
    MountPositionLeft = 4,

    [ProtoEnum(Name = "MOUNT_POSITION_RIGHT")]
    MountPositionRight = 5,

    [ProtoEnum(Name = "MOUNT_POSITION_CENTER")]
    MountPositionCenter = 6,

    /// <summary>
    /// Pod slots run 7 to 11, so PodN is N + 6; for example, Pod3 is 9.
    /// </summary>
    [ProtoEnum(Name = "MOUNT_POSITION_POD_1")]
    MountPositionPod1 = 7,

    [ProtoEnum(Name = "MOUNT_POSITION_POD_2")]
    MountPositionPod2 = 8,

    [ProtoEnum(Name = "MOUNT_POSITION_POD_3")]
    MountPositionPod3 = 9,

    [ProtoEnum(Name = "MOUNT_POSITION_POD_4")]
    MountPositionPod4 = 10,

    [ProtoEnum(Name = "MOUNT_POSITION_POD_5")]
    MountPositionPod5 = 11
}
