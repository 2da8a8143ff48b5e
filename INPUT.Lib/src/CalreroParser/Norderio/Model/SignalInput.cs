using ProtoBuf;
using System.Collections.Generic;

namespace INPUT.Lib.CalreroParser.Norderio.Model
{
    /// <summary>
    /// Record equality on GpioMaps compares the dictionary reference, not its contents.
    /// </summary>
    [ProtoContract]
    public record SignalInput
    {
        [ProtoMember(1, Name = "trigger_input")]
        public int TriggerInput { get; init; }

        // Delay Length Seconds is the delay for when the camera expected to receive
        // the trigger after an ECOM message is sent.

        [ProtoMember(2, Name = "delay_length_seconds")]
        public int DelayLengthSeconds { get; init; }

        // Map from Norderio's ECom pin (key) to ECom signal (value).
        // @see {SignalConstants}.
        [ProtoMember(3, Name = "gpio_map")]
        [ProtoMap]
        public IReadOnlyDictionary<int, SignalTriggerType> GpioMaps { get; init; } = new Dictionary<int, SignalTriggerType>();

        [ProtoMember(4, Name = "delay_length_remaining_seconds")]
        public int DelayLengthRemainingSeconds { get; init; }

        [ProtoMember(5, Name = "ecom_config_id")]
        public Uuid? EcomConfigId { get; init; }
    }
}
