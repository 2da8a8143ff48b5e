/*
 * Locates the block of frames in a G64 stream and walks it lazily, frame by frame.
 * FramesBlockExtents finds the start and end offsets from trailing block sizes, falling back to
 * byte-pattern searches. Frames then parses headers from the start offset and follows each
 * header's next-frame offset until it reaches the end.
 */
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using static INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding.DistanceBetween;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

internal static class G64FrameExtensions
{
    public static IEnumerable<G64Frame> Frames(this BinaryReader reader, CancellationToken cancellationToken = default)
    {
        var stream = reader.BaseStream;
        (stream.Position, var dataEnd) = FramesBlockExtents(reader);
        // (0, 0) is the no-frames result from FramesBlockExtents.
        if (stream.Position == 0 && dataEnd == 0) yield break;

        while (stream.Position < dataEnd)
        {
            var header = G64Frame.Parse(reader);

            cancellationToken.ThrowIfCancellationRequested();

            // Frames of type 0x20 or 0x28, and frames with a zero timestamp, are not yielded but
            // are still stepped past.
            switch (header.FrameType)
            {
                case 0x20:
                case 0x28:
                    break;

                default:
                {
                    if (header.Timestamp.Ticks != 0)
                    {
                        yield return header;
                    }

                    break;
                }
            }

            stream.Position = header.NextFrameOffset;
        }
    }

    internal static (long Start, long End) FramesBlockExtents(BinaryReader reader)
    {
        var stream = reader.BaseStream;

        // Read final block size

        stream.Seek(-4, SeekOrigin.End);

        // The block starts this size plus four bytes before the end, so a 1000-byte stream ending
        // in 100 gives 896. The block is used only if it begins with eight 0xFF bytes.
        var blockSize = reader.ReadInt32();

        // Try to use it

        var frameStart = stream.Position - (blockSize + 4);

        if (frameStart >= 0) stream.Position = frameStart;

        if (frameStart < 0 || stream.Length <= frameStart || reader.ReadInt64() != -1L)
        {
            // Fuzzily search for starts if the final block size isn't valid

            var calendarHeaderDistance = Find(stream, 0, 4096, (FuzzyByteArray)"00 00 01 FF FF FF FF");

            // When the trailing size doesn't check out, the start comes from a pattern search and
            // the frames run to the end of the stream.
            if (calendarHeaderDistance >= 0)
            {
                return (calendarHeaderDistance + 3 + 4, stream.Length); // 00 01, 7 bytes in
            }

            var videoHeaderDistance = Find(stream, 0, 25000, (FuzzyByteArray)"00 00 00 00 FF FF FF FF");

            if (videoHeaderDistance >= 0)
            {
                return (videoHeaderDistance + 4 + 4, stream.Length);
            }
        }

        // No valid frames

        if (blockSize <= 10)
        {
            return (0, 0);
        }

        // Read the extents from the blocks around the final block

        stream.Position = frameStart - 4;
        var precedingBlockSize = reader.ReadInt32();
        // The end lies before the preceding block: a final block at 896 with a preceding size of
        // 200 gives 896 - 212 = 684. The start offset is stored 16 bytes into the final block.
        var frameEnd = stream.Position - (precedingBlockSize + 12L);

        stream.Position = frameStart + 16;

        return (reader.ReadInt64(), frameEnd);
    }
}
