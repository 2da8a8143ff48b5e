/*
 * Reads a ZIP archive's central directory from a seekable stream once, when the record is
 * constructed, and then serves individual entries by name. Construction scans the tail of the
 * stream for the end-of-central-directory record. When its 32-bit fields are saturated, it follows
 * the ZIP64 locator to the real values. It then walks each central directory record and reads the
 * matching local header to find where that entry's data begins. GetEntry returns stored entries as
 * a window over the base stream, and inflates deflated entries into memory, capped at the declared
 * size. Construction moves the base stream's position, so callers should not rely on where it is
 * left.
 */
using INPUT.Lib.CalreroParser.Utilities;
using System.Buffers.Binary;
using System.IO.Compression;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

public sealed record G64xArchive(Stream BaseStream)
{
    /// <summary>
    /// The initializer runs during construction, so a malformed archive throws from the
    /// constructor, not from GetEntry.
    /// </summary>
    private readonly Dictionary<string, ZipEntry> _entries = ReadCentralDirectory(BaseStream);

    public Stream GetEntry(string fileName)
    {
        // The dictionary uses OrdinalIgnoreCase, so names match regardless of case; when names
        // repeat, the last record read wins.
        if (!_entries.TryGetValue(fileName, out ZipEntry entry))
            throw new KeyNotFoundException($"Entry '{fileName}' not found in archive.");

        // Method 0 means the bytes are stored as-is, so the entry is a window of UncompressedSize
        // bytes starting at DataOffset.
        if (entry.CompressionMethod == 0)
            return new SliceStream(BaseStream, entry.DataOffset, entry.UncompressedSize);

        CommunityToolkit.Diagnostics.Guard.IsEqualTo(entry.CompressionMethod, (ushort)8, "Only stored (0) and deflate (8) compression methods are supported.");

        // The output goes into a MemoryStream, whose capacity is bounded by array length, so sizes
        // above Array.MaxLength are rejected up front.
        if (entry.UncompressedSize < 0 || entry.UncompressedSize > Array.MaxLength)
            throw new InvalidDataException($"Entry '{fileName}' has an invalid uncompressed size.");

        using SliceStream compressedSlice = new(BaseStream, entry.DataOffset, entry.CompressedSize);
        using DeflateStream deflator = new(compressedSlice, CompressionMode.Decompress);

        // Decompress into memory since DeflateStream does not seek
        MemoryStream result = new();
        byte[] buffer = new byte[81920];
        long remaining = entry.UncompressedSize;
        int read;
        // Requesting remaining + 1 bytes exposes any surplus. For a declared size of 100, the
        // first read asks for up to 101 bytes; getting 101 throws. If exactly 100 arrive,
        // remaining becomes 0 and the next request is for 1 byte, which returns 0 at the end of
        // the deflate stream and ends the loop.
        while ((read = deflator.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining + 1))) > 0)
        {
            if (read > remaining)
                throw new InvalidDataException($"Entry '{fileName}' decompresses to more than its declared size.");

            result.Write(buffer, 0, read);
            remaining -= read;
        }
        // Rewinds so the caller reads the inflated data from the start.
        result.Position = 0;

        return result;
    }

    private static Dictionary<string, ZipEntry> ReadCentralDirectory(Stream stream)
    {
        long eocdPos = FindEndOfCentralDirectory(stream);
        if (eocdPos < 0)
            throw new InvalidDataException("Could not locate ZIP End of Central Directory.");

        stream.Position = eocdPos;
        Span<byte> eocdBytes = stackalloc byte[22];
        stream.ReadExactly(eocdBytes);

        // Within the fixed 22-byte record, offset 10 holds the total entry count, 12 the directory
        // size and 16 the directory offset.
        if (BinaryPrimitives.ReadUInt32LittleEndian(eocdBytes) != 0x06054b50)
            throw new InvalidDataException("Invalid End of Central Directory signature.");

        ushort entryCount = BinaryPrimitives.ReadUInt16LittleEndian(eocdBytes[10..]);
        uint cdSize = BinaryPrimitives.ReadUInt32LittleEndian(eocdBytes[12..]);
        uint cdOffset = BinaryPrimitives.ReadUInt32LittleEndian(eocdBytes[16..]);

        // Saturated values mean the real ones live in the ZIP64 record. Its 20-byte locator sits
        // directly before this record, and the eocdPos guard keeps that position from going
        // negative.
        bool hasZip64 = cdOffset == 0xFFFFFFFF || cdSize == 0xFFFFFFFF || entryCount == 0xFFFF;
        long actualCdOffset = cdOffset;
        long actualEntryCount = entryCount;

        if (hasZip64 && eocdPos >= 20)
        {
            long zip64EocdLocatorPos = eocdPos - 20;
            stream.Position = zip64EocdLocatorPos;
            Span<byte> zip64LocatorBytes = stackalloc byte[20];
            stream.ReadExactly(zip64LocatorBytes);

            if (BinaryPrimitives.ReadUInt32LittleEndian(zip64LocatorBytes) == 0x07064b50)
            {
                // Offset 8 of the locator is the absolute position of the ZIP64 end record.
                ulong zip64EocdPos = BinaryPrimitives.ReadUInt64LittleEndian(zip64LocatorBytes[8..]);
                stream.Position = (long)zip64EocdPos;

                Span<byte> zip64EocdBytes = stackalloc byte[56];
                stream.ReadExactly(zip64EocdBytes);

                if (BinaryPrimitives.ReadUInt32LittleEndian(zip64EocdBytes) == 0x06064b50)
                {
                    // In the ZIP64 record, offset 32 holds the entry count, 40 the directory size
                    // (read but unused) and 48 the directory offset. If either signature fails to
                    // match, the 32-bit values stay in effect.
                    actualEntryCount = (long)BinaryPrimitives.ReadUInt64LittleEndian(zip64EocdBytes[32..]);
                    BinaryPrimitives.ReadUInt64LittleEndian(zip64EocdBytes[40..]);
                    actualCdOffset = (long)BinaryPrimitives.ReadUInt64LittleEndian(zip64EocdBytes[48..]);
                }
            }
        }

        stream.Position = actualCdOffset;
        Dictionary<string, ZipEntry> entries = new(StringComparer.OrdinalIgnoreCase);

        // Records are read back to back; each call leaves the stream just past its own record,
        // because GetLocalFileDataOffset restores the position.
        for (long i = 0; i < actualEntryCount; i++)
        {
            ZipEntry entry = ReadCentralDirectoryEntry(stream);
            entries[entry.FileName] = entry;
        }

        return entries;
    }

    private static ZipEntry ReadCentralDirectoryEntry(Stream stream)
    {
        // The fixed 46-byte header is followed by the variable-length name, extra field and
        // comment.
        Span<byte> header = stackalloc byte[46];
        stream.ReadExactly(header);

        if (BinaryPrimitives.ReadUInt32LittleEndian(header) != 0x02014b50)
            throw new InvalidDataException("Invalid Central Directory entry signature.");

        ushort compressionMethod = BinaryPrimitives.ReadUInt16LittleEndian(header[10..]);
        uint compressedSize = BinaryPrimitives.ReadUInt32LittleEndian(header[20..]);
        uint uncompressedSize = BinaryPrimitives.ReadUInt32LittleEndian(header[24..]);
        ushort fileNameLength = BinaryPrimitives.ReadUInt16LittleEndian(header[28..]);
        ushort extraFieldLength = BinaryPrimitives.ReadUInt16LittleEndian(header[30..]);
        ushort commentLength = BinaryPrimitives.ReadUInt16LittleEndian(header[32..]);
        uint localHeaderOffset = BinaryPrimitives.ReadUInt32LittleEndian(header[42..]);

        byte[] fileNameBytes = new byte[fileNameLength];
        stream.ReadExactly(fileNameBytes);
        // The name is decoded as UTF-8 without checking the general-purpose flag.
        string fileName = System.Text.Encoding.UTF8.GetString(fileNameBytes);

        byte[] extraField = new byte[extraFieldLength];
        if (extraFieldLength > 0)
            stream.ReadExactly(extraField);

        // The comment is skipped by seeking, so the stream lands on the next record.
        if (commentLength > 0)
            stream.Position += commentLength;

        long actualCompressedSize = compressedSize;
        long actualUncompressedSize = uncompressedSize;
        long actualLocalHeaderOffset = localHeaderOffset;

        // Any single saturated field sends the lookup to the ZIP64 extra block.
        if (uncompressedSize == 0xFFFFFFFF || compressedSize == 0xFFFFFFFF || localHeaderOffset == 0xFFFFFFFF)
        {
            ParseZip64ExtraField(extraField, ref actualUncompressedSize, ref actualCompressedSize, ref actualLocalHeaderOffset);
        }

        long dataOffset = GetLocalFileDataOffset(stream, actualLocalHeaderOffset);

        return new ZipEntry(fileName, compressionMethod, actualCompressedSize, actualUncompressedSize, dataOffset);
    }

    private static void ParseZip64ExtraField(byte[] extraField, ref long uncompressedSize, ref long compressedSize, ref long localHeaderOffset)
    {
        int offset = 0;
        // Each extra block is a 2-byte id, a 2-byte size, then its data. In the ZIP64 block (id
        // 1), only saturated fields are present, in this fixed order, so dataPos advances only
        // when one is consumed. For example, if only compressedSize is saturated, its 8 bytes sit
        // at dataPos 0.
        while (offset + 4 <= extraField.Length)
        {
            ushort headerId = BinaryPrimitives.ReadUInt16LittleEndian(extraField.AsSpan(offset));
            ushort dataSize = BinaryPrimitives.ReadUInt16LittleEndian(extraField.AsSpan(offset + 2));
            offset += 4;

            if (headerId == 0x0001)
            {
                int dataPos = 0;
                if (uncompressedSize == 0xFFFFFFFF && dataPos + 8 <= dataSize)
                {
                    uncompressedSize = (long)BinaryPrimitives.ReadUInt64LittleEndian(extraField.AsSpan(offset + dataPos));
                    dataPos += 8;
                }
                if (compressedSize == 0xFFFFFFFF && dataPos + 8 <= dataSize)
                {
                    compressedSize = (long)BinaryPrimitives.ReadUInt64LittleEndian(extraField.AsSpan(offset + dataPos));
                    dataPos += 8;
                }
                if (localHeaderOffset == 0xFFFFFFFF && dataPos + 8 <= dataSize)
                {
                    localHeaderOffset = (long)BinaryPrimitives.ReadUInt64LittleEndian(extraField.AsSpan(offset + dataPos));
                }
                // Only the first ZIP64 block is used; unsaturated values keep their header values.
                break;
            }

            // Other block types are skipped by their declared size.
            offset += dataSize;
        }
    }

    /// <summary>
    /// The data offset is computed from the local header's own name and extra lengths, because
    /// these can differ from the central directory's. For example, a header at 1000 with an 8-byte
    /// name and no extra gives 1000 + 30 + 8 = 1038.
    /// </summary>
    private static long GetLocalFileDataOffset(Stream stream, long localHeaderOffset)
    {
        long currentPos = stream.Position;
        try
        {
            stream.Position = localHeaderOffset;
            Span<byte> localHeader = stackalloc byte[30];
            stream.ReadExactly(localHeader);

            if (BinaryPrimitives.ReadUInt32LittleEndian(localHeader) != 0x04034b50)
                throw new InvalidDataException("Invalid Local File Header signature.");

            ushort fileNameLength = BinaryPrimitives.ReadUInt16LittleEndian(localHeader[26..]);
            ushort extraFieldLength = BinaryPrimitives.ReadUInt16LittleEndian(localHeader[28..]);

            return localHeaderOffset + 30 + fileNameLength + extraFieldLength;
        }
        finally
        {
            stream.Position = currentPos;
        }
    }

    private static long FindEndOfCentralDirectory(Stream stream)
    {
        // The end record is 22 bytes plus a comment of up to 65535 bytes, so it must lie within
        // the last 65557 bytes.
        const int maxScanSize = 65535 + 22;

        long searchStart = Math.Max(0, stream.Length - maxScanSize);
        long toRead = stream.Length - searchStart;

        stream.Position = searchStart;
        byte[] buffer = new byte[toRead];
        stream.ReadExactly(buffer);

        // Scanning backwards makes the match closest to the end win. For streams shorter than 22
        // bytes, the start index is negative, so the loop never runs and -1 is returned.
        for (long i = buffer.Length - 22; i >= 0; i--)
            if (BinaryPrimitives.ReadUInt32LittleEndian(buffer.AsSpan((int)i)) == 0x06054b50)
                return searchStart + i;

        return -1;
    }

    /// <summary>
    /// DataOffset is the absolute stream position of the entry's first data byte, just past its
    /// local header.
    /// </summary>
    private readonly record struct ZipEntry(
        string FileName,
        ushort CompressionMethod,
        long CompressedSize,
        long UncompressedSize,
        long DataOffset);
}
