/*
 * Immutable protobuf-net record for one GPS fix. Each property is bound to a fixed field number,
 * so serialized data is matched by number rather than by name.
 */
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Norderio.Model
{
    [ProtoContract]
    public record GpsEntry
    {
        // milliseconds relative to start of file
        [ProtoMember(1)]
        public long PointMilliseconds { get; init; }
        /// <summary>
        /// Field numbers are the wire contract, and renumbering any member would misread existing
        /// data.
        /// </summary>
        [ProtoMember(2)]
        public float Latitude { get; init; }
        [ProtoMember(3)]
        public float Longitude { get; init; }
        [ProtoMember(4)]
        public int AltitudeMeters { get; init; }
        [ProtoMember(5)]
        public float AccuracyMeters { get; init; }
        [ProtoMember(6)]
        public float SpeedMetersPerSec { get; init; }
        /// <summary>
        /// Absolute UTC time in milliseconds, unlike the file-relative PointMilliseconds.
        /// </summary>
        [ProtoMember(7)]
        public long GpsUtcTimestampMs { get; init; }
    }
}
