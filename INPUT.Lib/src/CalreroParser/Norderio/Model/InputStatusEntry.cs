/*
 * Protobuf-net record of one input's state change: which trigger input, whether it became active,
 * and when relative to file start.
 */
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Norderio.Model
{
    [ProtoContract]
    public record InputStatusEntry
    {
        // milliseconds relative to start of file
        [ProtoMember(1, Name = "pts_milliseconds")]
        public long PtsMilliseconds { get; init; }

        /// <summary>
        /// Uses the same enum as the values of SignalInput.GpioMaps.
        /// </summary>
        [ProtoMember(2, Name = "input")]
        public SignalTriggerType Input { get; init; }

        [ProtoMember(3, Name = "activated")]
        public bool Activated { get; init; }
    }
}
