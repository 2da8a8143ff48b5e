/*
 * Lazy helpers for packet sequences: cut the sequence at a time limit, convert timestamps between
 * time bases, and write each packet interleaved to a format context.
 */
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Extensions
{
    public static class PacketExtensions
    {
        public static IEnumerable<Packet> Take(this IEnumerable<Packet> packets,  TimeSpan timeSpan, Rational timeBase)
        {
            // The limit becomes a timestamp in timeBase units, and TakeWhile stops at the first
            // packet reaching it, even if later packets have smaller Pts.
            var pts = timeSpan.ToLong(timeBase);
            return packets.TakeWhile(x => x.Pts < pts);
        }

        public static IEnumerable<Packet> RescaleTS(this IEnumerable<Packet> packets, Rational source, Rational destination)
        {
            var dn = source.Num;
            var dd = source.Den;
            var r = destination.Num;
            var q = destination.Den;

            // The skip compares numerator and denominator separately, so 1/2 and 2/4 still
            // rescale.
            if (dn == r && dd == q)
            {
                return packets;
            }

            // Rescaling runs only on enumeration, calling RescaleTS on each packet and yielding
            // that same object.
            return packets.Select(x =>
            {
                x.RescaleTS(source, destination);
                return x;
            });
        }

        public static void Write(this IEnumerable<Packet> packets, FormatContext context)
        {
            // Enumerating here drives any lazy Take or RescaleTS steps before each packet is
            // written.
            foreach (var packet in packets)
            {
                context.WriteInterleavedFrame(packet);
            }
        }
    }
}
