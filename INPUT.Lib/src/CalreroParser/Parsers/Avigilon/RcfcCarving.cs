using INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;
using INPUT.Lib.CalreroParser.Parsers.Avigilon.Models;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Ffmpeg.Ffme;
using System.IO;
 
namespace INPUT.Lib.CalreroParser.Parsers.Avigilon;
 
internal static class AveFrameCarver
{
    /// <summary>
    /// Enumerates media frames across all chunks by resolving the owning channel and carving its
    /// frame runs from the shared stream.
    /// </summary>
    public static IEnumerable<AveChannelBase.AveFrame> Carve(
        this Rcfc datp,
        Stream stream,
        ILookup<int, AveChannelBase> channels)
    {
        // Iteration is lazy, so the stream is read only as the caller enumerates, and the position
        // may move between frames.
        foreach (var chunk in datp.Chunks)
        {
            // A chunk whose stream index has no registered channel yields no frames instead of
            // throwing.
            var channel = channels[chunk.StreamIndex].FirstOrDefault();
 
            if (channel is null)
                continue;
 
            // Every frame in a chunk gets the same timestamp: the chunk's time context plus its
            // offset scaled by the channel time base.
            var frameTimeContext = chunk.TimeContext + chunk.TimeOffset.ToTimeSpan(channel.TimeBase);
 
            // A null carve result is treated as an empty run.
            foreach (var frame in channel.Carve(chunk, stream) ?? [])
            {
                yield return frame with { Timestamp = frameTimeContext };
            }
        }
    }
 
    /// <summary>
    /// Reads carved frame runs through a channel's payload decoder into a sequential output stream,
    /// yielding a <see cref="CalreroParsedFrame"/> manifest entry per frame with both byte positions.
    /// </summary>
    public static IEnumerable<CalreroParsedFrame> ParseFrames(
        this IReadOnlyList<AveChannelBase.AveFrame> packets,
        AveChannelBase? channel,
        Stream input,
        Stream output)
    {
        var index = 0;
        foreach (var packet in packets)
        {
            // Zero-length packets are skipped without consuming an index, so manifest indices stay
            // contiguous.
            if (packet.Length == 0)
                continue;
 
            // The input position is the packet's recorded offset, and the output position is taken
            // before writing, so they mark where this frame starts in each stream.
            var inputOffset = packet.Offset;
            var outputOffset = output.Position;
 
            // Without a channel, the packet's raw bytes at its recorded offset are copied
            // unchanged.
            foreach (var memory in channel?.Read(packet, input) ?? input.ReadSlice(packet.Offset, packet.Length))
            {
                output.Write(memory.Span);
            }
 
            yield return new()
            {
                Index = index++,
                StreamIndex = packet.StreamIndex,
                Timestamp = packet.Timestamp,
                OriginalOffset = inputOffset,
                BytePosition = outputOffset,
                FrameLength = (uint)packet.Length,
            };
        }
    }
}
