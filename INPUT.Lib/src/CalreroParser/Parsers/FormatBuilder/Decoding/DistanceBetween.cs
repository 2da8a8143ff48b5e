using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.HighPerformance.Buffers;
using INPUT.Lib.Extensions;
using INPUT.Lib.Ffmpeg.Ffme;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Only public struct which use this")]
internal static class StreamExtensions
{
    public delegate T Parser<T>(ReadOnlySpan<byte> bytes);

    /// <summary>
    /// Seeks to the absolute position, reads exactly length bytes into a pooled buffer and hands
    /// the span to the parser; the buffer is returned to the pool on exit, so the parser must not
    /// keep the span.
    /// </summary>
    public static T ReadExactly<T>(this Stream stream, long position, long length, Parser<T> parser)
    {
        Guard.IsNotNull(stream);
        using SpanOwner<byte> buffer = SpanOwner<byte>.Allocate((int)length);
        stream.Seek(position, SeekOrigin.Begin);
        stream.ReadExactly(buffer.Span);
        return parser(buffer.Span);
    }

    /// <summary>
    /// Reads at most buffer.Length bytes from fromOffset and returns only the filled part, which is
    /// shorter near the end of the stream.
    /// </summary>
    public static ReadOnlySpan<byte> ReadAt(this Stream stream, Span<byte> buffer, long fromOffset)
    {
        Guard.IsNotNull(stream);
        stream.Seek(fromOffset, SeekOrigin.Begin);
        return buffer[..stream.Read(buffer)];
    }
}

public static class DistanceBetween
{
    /// <summary>
    /// The stream is identified by its hash code and length, so a stream whose content changes
    /// without a change of length gets results for its old content.
    /// </summary>
    private record struct CacheKey(
        (int Hash, long Length) Stream,
        long Offset,
        long Length,
        string Pattern
    );

    /// <summary>
    /// Returns the distance to the first match, or maxLength when nothing matches.
    /// </summary>
    public static long Take(Stream stream, long currentOffset, long maxLength, FuzzyByteArray search)
    {
        long found = Find(stream, currentOffset, maxLength, search);
        if (found != -1)
        {
            return found;
        }
        return maxLength;
    }

    public static long First(
        Stream stream,
        long currentOffset,
        long maxLength,
        FuzzyByteArray search1,
        FuzzyByteArray search2
    )
    {
        return FindImpl(stream, currentOffset, maxLength, search1, search2);
    }

    /// <summary>
    /// Results are cached per stream, window and pattern text, so repeated searches over the same
    /// range skip the read.
    /// </summary>
    public static long Find(Stream stream, long currentOffset, long maxLength, FuzzyByteArray search)
    {
        CacheKey key = new((stream.GetHashCode(), stream.Length), currentOffset, maxLength, search.HexBytes);
        if (!Cache.TryGetValue(key, out long offset))
        {
            offset = FindImpl(stream, currentOffset, maxLength, search);
            Cache.Set(key, offset);
        }
        return offset;
    }

    // FindImpl searches for all patterns simultaniously,
    // and returns the earliest offset that matches any pattern
    private static long FindImpl(
        Stream stream,
        long currentOffset,
        long maxLength,
        params ReadOnlySpan<FuzzyByteArray> searches
    )
    {
        if (searches.Length == 0)
        {
            return -1;
        }
        // Each pattern takes two hex characters per byte, so this is the byte length of the
        // longest pattern.
        int minBufferLength = 0;
        // Find the pattern with the most significant bytes
        foreach (FuzzyByteArray search in searches)
        {
            if (search.HexBytes.Length / 2 > minBufferLength)
            {
                minBufferLength = search.HexBytes.Length / 2;
            }
        }
        // The buffer holds at least one whole pattern and at most 4096 bytes; a small maxLength
        // gives a small buffer.
        SpanOwner<byte> searchBufferOwner = SpanOwner<byte>.Allocate(
            (int)MathMixins.Clamp(maxLength, minBufferLength, 4096L)
        );
        try
        {
            long foundOffset = -1;
            bool reachedEnd = false;
            // Both the window end and the stream end bound the scan.
            for (long i = currentOffset; i < currentOffset + maxLength && i < stream.Length; )
            {
                long offset = i - currentOffset;
                // Only worth searching for a better match
                if (foundOffset >= 0 && offset >= foundOffset)
                {
                    break;
                }
                ReadOnlySpan<byte> searchBuffer = stream.ReadAt(searchBufferOwner.Span, i);

                // Once a match is known, only bytes that could hold an earlier complete match are
                // searched.
                int searchBufferLength =
                    foundOffset >= 0 ? (int)Math.Min(searchBuffer.Length, foundOffset - offset + minBufferLength)
                    : searchBuffer.Length;

                foreach (FuzzyByteArray search in searches)
                {
                    if (searchBufferLength <= 0)
                    {
                        break;
                    }
                    long match = SearchBufferForPattern(searchBuffer[..searchBufferLength], search, offset);
                    if (match >= 0 && match < maxLength && (foundOffset < 0 || match < foundOffset))
                    {
                        foundOffset = match;
                        // Later patterns are searched in a narrower slice, so they can only win by
                        // matching before the current best.
                        searchBufferLength = (int)Math.Min(searchBufferLength, foundOffset - offset + minBufferLength);
                    }
                }

                if (i + searchBuffer.Length >= stream.Length)
                {
                    reachedEnd = true;
                    break;
                }
                else if (i + searchBuffer.Length >= currentOffset + maxLength)
                {
                    break;
                }
                // Successive reads overlap by minBufferLength bytes so a match split across two
                // reads is still found. For example, with a 4096 byte buffer and an 8 byte
                // pattern, the step is 4088.
                i += searchBufferOwner.Length - minBufferLength;
            }

            // With no match and the end of the stream reached, the result is the distance to the
            // end of the stream, not -1.
            if (foundOffset < 0 & reachedEnd) // Reached end
            {
                return stream.Length - currentOffset;
            }
            return foundOffset;
        }
        finally
        {
            searchBufferOwner.Dispose();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static long SearchBufferForPattern(ReadOnlySpan<byte> buffer, FuzzyByteArray search, long bufferOffsetFromStart)
    {
        ReadOnlySpan<byte> searchBytes = search.SearchBytes.Span;
        int searchByteCount = search.HexBytes.Length / 2;
        // Scanning starts at SearchOffset, so the fixed section can never sit before the start of
        // the buffer.
        int i = search.SearchOffset;
        while (i < buffer.Length)
        {
            int match = buffer[i..].IndexOf(searchBytes);
            if (match < 0)
            {
                break;
            }
            match += i;
            // This converts the position of the fixed section back to the start of the whole
            // pattern.
            match -= search.SearchOffset;
            // A match that would run past the buffer end is left for the next overlapping read.
            if (match < 0 || match + searchByteCount > buffer.Length)
            {
                break;
            }

            if (search.IsFuzzy)
            {
                int j = match;
                if (!buffer.Slice(j, match + searchByteCount - j).IsFuzzyMatch(search.HexBytes))
                {
                    // After a failed wildcard check, the scan resumes one byte past this
                    // fixed-section hit.
                    i = match + search.SearchOffset + 1;
                    continue;
                }
            }

            return bufferOffsetFromStart + match;
        }
        return -1;
    }

    /// <summary>
    /// Picks the longest run of byte pairs with no wildcard digit so that IndexOf can look for it
    /// fast. For example, "AAxxBBCC" gives bytes BB CC with byteOffset 1. On the first tie, the
    /// earliest run wins.
    /// </summary>
    public static byte[]? FindLargestSection(string hexBytes, out int byteOffset)
    {
        int largestSectionOffset = 0;
        int largestSectionLength = hexBytes.Length;
        if (hexBytes.Contains('x', StringComparison.InvariantCultureIgnoreCase))
        {
            Dictionary<int, int> sections = [];
            int sectionOffset = 0;
            bool inSection = false;
            for (int i = 0; i < hexBytes.Length; i += 2)
            {
                // A pair belongs to a run only when neither of its digits is a wildcard.
                if (char.ToUpperInvariant(hexBytes[i]) != 'X' && char.ToUpperInvariant(hexBytes[i + 1]) != 'X')
                {
                    if (!inSection)
                    {
                        sections.Add(i, 2);
                        sectionOffset = i;
                        inSection = true;
                    }
                    else
                    {
                        sections[sectionOffset] += 2;
                    }
                }
                else
                {
                    inSection = false;
                }
            }
            // A pattern made only of wildcards has no fixed bytes to search for and gives null.
            if (sections.Count == 0)
            {
                byteOffset = 0;
                return null;
            }
            largestSectionLength = sections.Max(x => x.Value);

            largestSectionOffset = sections.First(x => x.Value == largestSectionLength).Key;
        }

        byteOffset = largestSectionOffset / 2;
        return hexBytes[largestSectionOffset..(largestSectionOffset + largestSectionLength)].StringToByteArray();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsFuzzyMatch(this ReadOnlySpan<byte> buffer, string pattern)
    {
        // The pattern must not be longer than the buffer; only the first buffer.Length bytes of
        // the pattern are compared.
        if (pattern.Length > buffer.Length * 2)
        {
            return false;
        }
        for (int i = 0; i < buffer.Length; i++)
        {
            byte? upperNibble = ParseNibble(pattern[i * 2]);
            // A wildcard digit copies that nibble from the buffer, so it always matches.
            byte upper =
                upperNibble.HasValue ? (byte)(upperNibble.Value << 4)
                // If fuzzy search then match anything
                : (byte)(buffer[i] & 0xF0);
            byte? lowerNibble = ParseNibble(pattern[i * 2 + 1]);
            byte lower = lowerNibble ?? (byte)(buffer[i] & 0x0F);

            if ((upper | lower) != buffer[i])
            {
                return false;
            }
        }
        return true;

        static byte? ParseNibble(char c)
        {
            return c switch
            {
                >= 'A' and <= 'F' => (byte)(c - 'A' + 0xA),
                >= 'a' and <= 'f' => (byte?)(c - 'a' + 0xA),
                >= '0' and <= '9' => (byte?)(c - '0'),
                'x' or 'X' => null,
                _ => throw new ArgumentOutOfRangeException(nameof(c), c, null)
            };
        }
    }
}

public readonly record struct FuzzyByteArray : IEquatable<FuzzyByteArray>
{
    private readonly string hexBytes;
    private readonly bool hasWildcards;
    private readonly ReadOnlyMemory<byte> searchBytes;
    private readonly int searchOffset;

    public FuzzyByteArray(byte[] array)
    {
        hexBytes = array.AsSpan().ToHexString(false);
        // Search offset is irrelevent when using an array pattern
        searchBytes = array;
        searchOffset = 0;
        hasWildcards = false;
    }

    private FuzzyByteArray(string byteString)
    {
        // Spaces are removed, so "AA BB" and "AABB" are the same pattern.
        hexBytes = byteString.Replace(" ", string.Empty, StringComparison.InvariantCultureIgnoreCase);
        searchBytes = DistanceBetween.FindLargestSection(hexBytes, out int offset);
        searchOffset = offset;
        hasWildcards = hexBytes.Contains('x', StringComparison.InvariantCultureIgnoreCase);
    }

    public string HexBytes => hexBytes;
    public bool IsFuzzy => hasWildcards;
    public ReadOnlyMemory<byte> SearchBytes => searchBytes;
    public int SearchOffset => searchOffset;

    // Implicit conversions so everywhere that accepts a byte pattern can see string "x[byte pattern]x" as valid
    public static implicit operator FuzzyByteArray(string byteString)
    {
        // Instances built from strings are cached by the unnormalised string.
        if (!Cache.TryGetValue(byteString, out FuzzyByteArray instance))
        {
            Cache.Set(byteString, instance = new FuzzyByteArray(byteString));
        }
        return instance;
    }

    public static implicit operator FuzzyByteArray(byte[] array)
    {
        return new FuzzyByteArray(array);
    }

    public static implicit operator FuzzyByteArray(long number)
    {
        // The number's decimal text is read as hex. For example, 12 becomes the byte 0x12.
        return new FuzzyByteArray(number.ToString(CultureInfo.InvariantCulture).HexToBytes());
    }
}
