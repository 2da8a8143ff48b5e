/*
 * Reads the fixed-layout index structures of a VCA archive. FindIndexStart gives the offset of the
 * frame-data index. GetLengths reads block lengths from a table at a fixed start up to that
 * offset. ProcessFrameDataIndex decodes one block's fixed-size ASCII records into (length,
 * timestamp) pairs. Each method moves the stream position.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

namespace INPUT.Lib.CalreroParser.Parsers.ViewCommander;

public static class ViewCommanderVcaIndex
{
    /// <summary>
    /// Returns -1 for an unseekable stream or one shorter than 6908 bytes. Otherwise it returns the
    /// little-endian 32-bit value at 6904, which callers must still range-check.
    /// </summary>
    public static long FindIndexStart(Stream stream)
    {
        const int indexTablePosition = 6904;
        const int minimumLength = indexTablePosition + 4;

        if (!stream.CanSeek || stream.Length < minimumLength)
        {
            return -1;
        }

        stream.Position = indexTablePosition; // Index table header.

        Span<byte> data = stackalloc byte[4];
        stream.ReadExactly(data);
        return BinaryPrimitives.ReadInt32LittleEndian(data);
    }

    /// <summary>
    /// Reads 32-byte entries from 366912 while the position is below the index offset, keeping only
    /// each entry's first eight bytes as a little-endian long. An offset of 366976 gives two
    /// entries; an offset below 366912, including -1, throws.
    /// </summary>
    public static List<long> GetLengths(Stream stream, long frameDataIndexOffset)
    {
        const long fixedStart = 366912;
        if (stream.Length < fixedStart || frameDataIndexOffset < fixedStart)
        {
            throw new InvalidDataException($"Stream (length: {stream.Length}) or index offset ({frameDataIndexOffset}) is incompatible with the fixed index start ({fixedStart}).");
        }

        var lengths = new List<long>();

        Span<byte> data = stackalloc byte[32];
        stream.Position = fixedStart;
        while (stream.Position < frameDataIndexOffset)
        {
            // If the stream ends partway through an entry, ReadExactly throws
            // EndOfStreamException.
            stream.ReadExactly(data);
            var frameDataLength = BinaryPrimitives.ReadInt64LittleEndian(data[..8]);
            lengths.Add(frameDataLength);
        }

        return lengths;
    }

    /// <summary>
    /// Skips a 126-byte header, then decodes 102-byte records while a whole record fits before the
    /// smaller of the block end and the stream end. A partial trailing record is ignored.
    /// </summary>
    public static List<(long length, DateTime timestamp)> ProcessFrameDataIndex(Stream stream, long streamPosition, long indexLength)
    {
        var results = new List<(long length, DateTime timestamp)>();

        stream.Position = streamPosition + 126; // Header info.
        var indexEnd = Math.Min(streamPosition + indexLength, stream.Length);
        Span<byte> buffer = stackalloc byte[102];
        while (indexEnd - stream.Position >= buffer.Length)
        {
            stream.ReadExactly(buffer);

            // The length is ten left-space-padded ASCII digits, so "      4096" gives 4096. An
            // all-space or unparseable field leaves 0.
            var lengthRaw = buffer.Slice(2, 10);
            var offsetIssue = lengthRaw.IndexOfAnyExcept((byte)' ');
            long length = 0;
            if (offsetIssue >= 0)
            {
                long.TryParse(ByteArrays.Ascii(lengthRaw.Slice(offsetIssue)), out length);
            }

            // Ten ASCII digits of Unix seconds. A failed parse leaves 0, which maps to the epoch.
            long.TryParse(ByteArrays.Ascii(buffer.Slice(18, 10)), out var timestampLong);
            var timestamp = DateTimeOffset.FromUnixTimeSeconds(timestampLong).UtcDateTime;

            results.Add((length, timestamp));
        }

        return results;
    }
}
