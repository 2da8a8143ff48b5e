/*
 * Sets -max_muxing_queue_size to a packet count, written in invariant culture so the locale has no
 * effect.
 */
using System.Globalization;

namespace INPUT.Lib.Arguments
{
    internal class MaxMuxingQueueArgument : SimpleSwitchArgument
    {
        public MaxMuxingQueueArgument(int packetsPerStream)
            : base("-max_muxing_queue_size", packetsPerStream.ToString(CultureInfo.InvariantCulture)) { }
    }
}
