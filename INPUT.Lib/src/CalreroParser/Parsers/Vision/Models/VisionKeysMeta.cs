/*
 * Finds two named entries in a serialized key-string array. It skips a fixed prefix, reads the
 * array length and each length-prefixed key, and records the positions of the keys that match the
 * two byte patterns. A key that is not found leaves its index at -1.
 */
using System.IO;
using System.Threading;

namespace INPUT.Lib.CalreroParser.Parsers.Vision.Models;

internal ref struct VisionKeysMeta
{
    /// <summary>
    /// Per-thread scratch buffer reused across calls; it only grows, up to the longest key seen on
    /// that thread.
    /// </summary>
    private static ThreadLocal<byte[]> Utf8Buffer { get; } = new();

    public int ItemCount { get; init; }

    public int DateTimeIndex { get; init; }

    public int IsKeyFrameIndex { get; init; }

    /// <summary>
    /// Steps over a 22-byte run, a 7-bit length-prefixed block, a 5-byte run and a second such
    /// block, without reading the bodies; this needs a seekable stream.
    /// </summary>
    private static void SkipToKeys(BinaryReader reader)
    {
        var stream = reader.BaseStream;

        stream.Position += 22;
        var encodedLength = reader.Read7BitEncodedInt();
        stream.Position += encodedLength;

        stream.Position += 5;
        encodedLength = reader.Read7BitEncodedInt();
        stream.Position += encodedLength;
    }

    private static VisionKeysMeta ParseKeys(BinaryReader reader)
    {
        int index = -1;
        int keyFrameIndex = -1;

        SkipToKeys(reader);

        var arrayLength = reader.ReadInt32();

        // Per key-string
        var buffer = Utf8Buffer.Value ??= new byte[32];
        for (int i = 0; i < arrayLength; i++)
        {
            var length = reader.Read7BitEncodedInt();

            if (length == 0)
                continue;

            if (length < 0 ||
                (reader.BaseStream.CanSeek && length > reader.BaseStream.Length - reader.BaseStream.Position))
                throw new InvalidDataException("Key string length is out of range.");

            if (length > buffer.Length)
                Utf8Buffer.Value = buffer = new byte[length];

            var slice = buffer.AsSpan(..length);

            reader.ReadExactly(slice);

            (index, keyFrameIndex) = slice switch
            {
                [100, 97, 116, 101, 32, 116, 105, 109, 101] /* date time */ => (i, keyFrameIndex),
                [105, 115, 32, 107, 101, 121, 32, 102, 114, 97, 109, 101]   /* is key frame */ => (index, i),
                _ => (index, keyFrameIndex)
            };
        }

        return new VisionKeysMeta
        {
            ItemCount = arrayLength,
            DateTimeIndex = index,
            IsKeyFrameIndex = keyFrameIndex
        };
    }
}
