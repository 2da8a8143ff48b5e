/*
 * Helpers for streams and binary writers: finding the next non-zero aligned block, back-patching a
 * length prefix after a body is written, and reading or copying a byte range in pooled 4096-byte
 * chunks.
 */
using System.Buffers.Binary;
using CommunityToolkit.HighPerformance.Buffers;

namespace INPUT.Lib.CalreroParser.Utilities;

public static class StreamMixins
{
    public static long FindNextNonZeroLocationAlignedOnLength(this Stream stream, int length)
    {
        ArgumentNullException.ThrowIfNull(stream);

        Span<byte> temp = new byte[length];
        long value = 0;
        // Only the first four bytes of each block decide; e.g. with length 8, zero blocks at 0 and
        // 8 and data at 16, reading ends at 24 and the method returns 16.
        while (value == 0 && stream.Position < stream.Length)
        {
            stream.Read(temp);
            value = BinaryPrimitives.ReadInt32BigEndian(temp);
        }

        if (value == 0)
            // look no further
            return -1;

        return stream.Position - length;
    }

    public static void PrefixInt16(this BinaryWriter writer, Action action)
    {
        Stream stream = writer.BaseStream;

        long current = stream.Position;
        // The placeholder is patched once the body's size is known, so the stream must be
        // seekable; e.g. a prefix at 100 and a 10-byte body end at 112, the length is 112-100-2 =
        // 10, and the stream is left at 112.
        writer.Write((short) 0);

        action.Invoke();

        long end = stream.Position;
        var length = (short) (end - current - 2);

        stream.Position = current;
        writer.Write(length);
        stream.Position = end;
    }

    public static void PrefixInt32(this BinaryWriter writer, Action action)
    {
        Stream stream = writer.BaseStream;

        long current = stream.Position;
        writer.Write(0);

        action.Invoke();

        long end = stream.Position;
        var length = (int) (end - current - 4);

        stream.Position = current;
        writer.Write(length);
        stream.Position = end;
    }

    public static IEnumerable<ReadOnlyMemory<byte>> ReadSlice(this Stream stream, long offset, long length)
    {
        using MemoryOwner<byte> ownerBuffer = MemoryOwner<byte>.Allocate(4096);
        const int bufferSize = 4096;

        stream.Position = offset;
        while (length > 0)
        {
            int read = stream.Read(ownerBuffer.Span[..(int) Math.Min(length, bufferSize)]);
            ReadOnlyMemory<byte> buffer = ownerBuffer.Memory[..read];
            // Every yielded slice shares one buffer that the next step overwrites, so consumers
            // must use or copy it before advancing.
            yield return buffer;

            if (stream.Position >= stream.Length)
                break;

            length -= read;
        }
    }

    public static void CopyTo(this Stream stream, Stream output, long offset, long length)
    {
        foreach (ReadOnlyMemory<byte> buffer in ReadSlice(stream, offset, length))
            output.Write(buffer.Span);
    }
}
