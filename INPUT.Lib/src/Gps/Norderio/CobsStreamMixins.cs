/*
 * Decodes a seekable stream of COBS-framed protobuf messages into a lazy sequence, and each zero
 * byte ends a message. Block state is kept across the 256-byte reads, so a block may span two
 * reads. Bytes after the last zero delimiter are never deserialized.
 */
using System.Collections.Generic;
using System.IO;
using CommunityToolkit.HighPerformance;
using ProtoBuf;

namespace INPUT.Lib.Gps.Norderio;

internal static class CobsStreamMixins
{
    /// <summary>
    /// Reads COBS-encoded, zero-delimited protobuf messages from the stream until its end.
    /// </summary>
    public static IEnumerable<T> CobsDecode<T>(this Stream stream)
    {
        var decoded = new List<byte>();
        Memory<byte> encoded = new byte[256];
        byte lastCode = 255;
        byte remaining = 0;

        while (stream.Position < stream.Length)
        {
            ReadOnlyMemory<byte> buffer = encoded.Slice(0, stream.Read(encoded.Span));

            for (var i = 0; i < buffer.Length; i++)
            {
                var value = buffer.Span[i];

                if (remaining != 0)
                {
                    decoded.Add(value);
                }
                else
                {
                    remaining = value;

                    // A nonzero code that follows a block shorter than 255 restores the zero that
                    // block stood for. For example, 03 11 22 02 33 00 decodes to 11 22 00 33.
                    if (remaining != 0 && lastCode != 255)
                    {
                        decoded.Add(0);
                    }

                    lastCode = remaining;

                    if (lastCode == 0)
                    {
                        var item = Serializer.Deserialize<T>(decoded.AsSpan());
                        yield return item;
                        decoded.Clear();
                        // Setting remaining to 1 lets the decrement below leave it at 0, so the
                        // next byte is read as a code.
                        remaining = 1;
                        lastCode = 255;
                    }
                }

                remaining--;
            }
        }
    }
}
