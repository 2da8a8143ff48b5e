/*
 * Holds one protobuf-serialized video metadata record: why and how recording started, who recorded
 * it, the vehicle and the camera mount. The ProtoMember numbers 1 to 5 define the wire layout, so
 * renumbering them breaks reading data written earlier.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace INPUT.Lib.CalreroParser.Norderio.Model;

[ProtoContract]
public record VideoMetadataEntry
{
    private readonly RecordingStartReason _recordingStartReason;
    private readonly SignalTriggerType _signalTriggerType;
    /// <summary>
    /// A new entry starts with an empty list and an empty vehicle id rather than null.
    /// </summary>
    private readonly IReadOnlyList<string> _recordedByIds = new List<string>();
    private readonly string _vehicleId = "";
    private readonly CameraMountPositionType _cameraMountPosition;

    /// <summary>
    /// An unset enum field reads as the enum's zero value.
    /// </summary>
    [ProtoMember(1, Name = "recording_start_reason")]
    public RecordingStartReason RecordingStartReason
    {
        get => _recordingStartReason;
        init => _recordingStartReason = value;
    }
    [ProtoMember(2, Name = "signal_trigger_type")]
    public SignalTriggerType SignalTriggerType
    {
        get => _signalTriggerType;
        init => _signalTriggerType = value;
    }
    [ProtoMember(3, Name = "recorded_by_ids")]
    public IReadOnlyList<string> RecordedByIds
    {
        get => _recordedByIds;
        init => _recordedByIds = value;
    }
    [ProtoMember(4, Name = "vehicle_id")]
    public string VehicleId
    {
        get => _vehicleId;
        init => _vehicleId = value;
    }
    [ProtoMember(5, Name = "camera_mount_position")]
    public CameraMountPositionType CameraMountPosition
    {
        get => _cameraMountPosition;
        init => _cameraMountPosition = value;
    }
}
