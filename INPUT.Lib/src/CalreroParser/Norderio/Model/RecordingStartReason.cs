/*
 * Protobuf-net record of why and how a recording started, nesting SignalInput,
 * RemoteActivationInput and PovInfo as optional sub-messages. Nullable members stay null when
 * absent, while string members default to empty, so callers test strings for emptiness rather than
 * null.
 */
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Norderio.Model
{
    [ProtoContract]
    public record RecordingStartReason
    {
        /// <summary>
        /// Field numbers 1 to 8 form the wire contract, and renumbering would misread existing
        /// data.
        /// </summary>
        [ProtoMember(1, Name = "recording_source")]
        public RecordingSource RecordingSource { get; init; }

        [ProtoMember(2, Name = "signal_source")]
        public SignalSource SignalSource { get; init; }

        [ProtoMember(3, Name = "start_recording_time_ms")]
        public EpochTime StartRecordingTimeMs { get; init; }

        // Optional. Null for MANUAL recording source.
        [ProtoMember(4, Name = "signal_input")]
        public SignalInput? SignalInput { get; init; }

        // Optional. Null if when signal source is not TAKE_REMOTE or B2WRAP.
        [ProtoMember(5, Name = "remote_activation_input")]
        public RemoteActivationInput? RemoteActivationInput { get; init; }

        // Optional.
        [ProtoMember(6, Name = "location_activation_id")]
        public string LocationActivationId { get; init; } = "";

        // Optional.
        [ProtoMember(7, Name = "signal_serial")]
        public string SignalSerial { get; init; } = "";

        // Optional.
        [ProtoMember(8, Name = "pov_info")]
        public PovInfo? PovInfo { get; init; }
    }
}
