/*
 * Walks the data chunk of a DCR file block by block and yields the position, length, type and
 * stream number of each non-audio frame. Parse checks the two required settings at call time and
 * hands off to a lazy iterator, which reads a 4-byte big-endian header per block, derives the
 * block size from it and seeks to the next block. The sequence ends at the first audio block, at a
 * short read, when a block fails the range check against the chunk, or once BlockAlignment ×
 * AudioChannels frames have been yielded.
 */
using Stream = System.IO.Stream;
using System.Buffers.Binary;
using CommunityToolkit.HighPerformance;
using CommunityToolkit.HighPerformance.Buffers;
using INPUT.Lib.Models;

namespace INPUT.Lib.CalreroParser.Parsers.DCR;

/// <summary>
/// Position is the absolute stream offset of the block header; Length is the full block size
/// including its 20 extra bytes.
/// </summary>
public readonly record struct DcrFrame(
    StreamTypes Type,
    int Stream,
    long Position,
    long Length);

public class DcrFrameParser
{
    public int BlockAlignment { get; init; }
    public int AudioChannels { get; init; }

    /// <summary>
    /// Parse is not an iterator itself, so the setting checks throw here rather than on first
    /// enumeration.
    /// </summary>
    public IEnumerable<DcrFrame> Parse(Stream stream, DcrHeader.Chunk dataChunk, CancellationToken cancellationToken = default)
    {
        if (BlockAlignment <= 0)
        {
            throw new InvalidOperationException("BlockAlignment must be set > 0.");
        }

        if (AudioChannels <= 0)
        {
            throw new InvalidOperationException("AudioChannels must be set > 0.");
        }
        return ParseImpl(stream, dataChunk, cancellationToken);
    }

    private IEnumerable<DcrFrame> ParseImpl(Stream stream, DcrHeader.Chunk dataChunk, CancellationToken cancellationToken)
    {
        using var temp = MemoryOwner<byte>.Allocate(4);
        // The flag is 0x10 and the mask 0x0F, so the indicator is the low four bits of the
        // header's last byte.
        const byte extOffsFlag = 1 << 4;
        const byte indicatorMask = extOffsFlag - 1;

        // Upper bound on frames yielded: for example, alignment 4 and 2 channels allow 8 frames.
        var batchLength = BlockAlignment * AudioChannels;
        var batch = 0;

        stream.Position = dataChunk.Position;
        while (stream.Position < dataChunk.Position + dataChunk.Length)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var blockStart = stream.Position;
            var read = stream.Read(temp.Span);
            if (read < 4)
            {
                break;
            }

            // Layout: the top 24 bits are the payload size and the low byte carries the indicator
            // and, in its top two bits, the stream number; for example, 0x00001042 gives index
            // 0x42, indicator 2, stream 1 and size 0x10 + 20 = 36.
            var header = BinaryPrimitives.ReadUInt32BigEndian(temp.Span);
            var index = (byte)(header & 0xFF);
            var indicator = (byte)(index & indicatorMask);

            var extOffs = false;
            var size = (header >> 8 & 0xFFFFFF) + 20;
            if (!dataChunk.Length.InRange(blockStart - dataChunk.Position, blockStart - dataChunk.Position + size)
                || batch >= batchLength)
            {
                yield break;
            }

            // An undefined indicator skips the block without seeking, so scanning resumes right
            // after its 4 header bytes.
            if (!Enum.IsDefined(typeof(StreamTypes), indicator))
            {
                continue;
            }

            var type = (StreamTypes)indicator;
            if (type != StreamTypes.Audio)
            {
                ++batch;
                yield return new DcrFrame((StreamTypes)indicator, index >> 6, blockStart, extOffs ? 0x14 : size);
            } else
            {
                yield break;
            }

            // Seeks explicitly because only the 4 header bytes have been consumed.
            stream.Position = blockStart + (extOffs ? 0x14 : size);
        }
    }
}
