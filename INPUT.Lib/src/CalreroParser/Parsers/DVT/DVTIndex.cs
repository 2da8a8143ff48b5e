/*
 * Collects frame timestamps from a DVT file's index. The 8-byte little-endian value at offset 1183
 * points to a master index of 28-byte entries, whose leading big-endian value locates an index
 * block. Each block carries a start and end date, plus a region scanned for a 4-byte marker that
 * precedes each byte-reversed 8-byte timestamp. Timestamps outside their block's range are
 * dropped, the rest are returned sorted, and any failure is rethrown as InvalidOperationException.
 */
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using System.Buffers.Binary;

namespace INPUT.Lib.CalreroParser.Parsers.DVT;

internal class DVTIndex
{
    private static FuzzyByteArray ReversedTimeStampIdentifier { get; } = (FuzzyByteArray)new byte[] { 0x40, 0x01, 0x00, 0x02 };

    private static List<long> ParseMasterIndex(Stream stream)
    {
        List<long> offsets = new();
        
        stream.Position = 1183;
        Span<byte> buffer = stackalloc byte[8];
        stream.ReadExactly(buffer);

        long indexOffset = BinaryPrimitives.ReadInt64LittleEndian(buffer);

        Span<byte> masterIndexEntry = new byte[28];
        stream.Position = indexOffset;
        
        // Reading stops at the end of the stream or at the first entry whose offset is zero or
        // negative. Only the first 8 bytes of each entry are used.
        while (stream.Position < stream.Length)
        {
            int bytesRead = stream.Read(masterIndexEntry);
            long offset = BinaryPrimitives.ReadInt64BigEndian(masterIndexEntry[..bytesRead]);
            
            if (offset <= 0)
                break;

            offsets.Add(offset);
        }
        
        return offsets;
    }

    /// <summary>
    /// The range is the two consecutive 8-byte values at offset+24 and offset+32, and either may
    /// come back null from Dates.Binary.
    /// </summary>
    private static (DateTime? Start, DateTime? End) GetDateRange(long offset, Stream stream)
    {
        Span<byte> buffer = stackalloc byte[8];
        stream.Position = offset + 24;
        stream.ReadExactly(buffer);
        var start = Dates.Binary(buffer);
        stream.ReadExactly(buffer);
        var end = Dates.Binary(buffer);
        return (start, end);
    }
    
    public static List<DateTime> Parse(Stream stream)
    {
        try
        {
            var offsets = ParseMasterIndex(stream);
            List<DateTime> timestamps = new();

            Span<byte> buffer = stackalloc byte[4];
            Span<byte> timestampBuffer = stackalloc byte[8];
            
            foreach (long offset in offsets)
            {
                var (start, end) = GetDateRange(offset, stream);

                stream.Position = offset + 16;
                stream.ReadExactly(buffer);
                long indexLength = BinaryPrimitives.ReadInt32LittleEndian(buffer);

                // The length field at offset+16 counts from the block start. Position is offset+20
                // here, so offset 1000 with length 500 gives indexEnd 1500.
                long indexEnd = stream.Position + (indexLength - 20);
                
                stream.Position += 36;
                
                stream.ReadExactly(buffer);
                long length = BinaryPrimitives.ReadInt32LittleEndian(buffer);

                // After skipping 36 bytes, the second length is read at offset+56, leaving the
                // position at offset+60. startPosition therefore works out to offset+length.
                long startPosition = stream.Position + (length - 60);

                stream.Position = startPosition;
                
                while (stream.Position < indexEnd)
                {
                    long currentPosition = stream.Position;
                    long remaining = indexEnd - currentPosition;
                    
                    long found = DistanceBetween.Find(stream, currentPosition, remaining, ReversedTimeStampIdentifier);

                    if (found == -1)
                        break;

                    // Find returns the distance from currentPosition, and the timestamp starts 4
                    // bytes after the marker. Reading it leaves the position just past it, so the
                    // next search resumes there even when the value is skipped.
                    stream.Position = currentPosition + found + 4;
                    stream.ReadExactly(timestampBuffer);

                    timestampBuffer.Reverse();

                    if (Dates.Binary(timestampBuffer) is not { } timestamp)
                        continue;
                    
                    // A block whose start or end is null rejects every timestamp.
                    if (start == null || timestamp < start)
                        continue;

                    if (end == null || timestamp > end)
                        continue;
                    
                    timestamps.Add(timestamp);
                }
            }

            return timestamps.OrderBy(t => t).ToList();
        }
        catch (Exception exception)
        {
            throw new InvalidOperationException("Failed to parse timestamps.", exception);
        }
    }
}
