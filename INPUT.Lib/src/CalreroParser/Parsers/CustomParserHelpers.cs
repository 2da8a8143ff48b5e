namespace INPUT.Lib.CalreroParser.Parsers;

/// <summary>
/// Signature checks the format detectors share. Every check leaves the stream where it found it.
/// </summary>
public static class CustomParserHelpers
{
    /// <summary>
    /// True when the bytes at <paramref name="offset"/> (by default the stream's position) equal
    /// <paramref name="pattern"/>.
    /// </summary>
    public static bool MatchesPattern(this Stream stream, ReadOnlySpan<byte> pattern, long? offset = null)
    {
        var start = offset ?? stream.Position;

        if (start < 0 || start + pattern.Length > stream.Length)
        {
            return false;
        }

        var position = stream.Position;

        try
        {
            Span<byte> buffer = pattern.Length <= 256 ? stackalloc byte[pattern.Length] : new byte[pattern.Length];
            stream.Position = start;
            stream.ReadExactly(buffer);
            return buffer.SequenceEqual(pattern);
        }
        finally
        {
            stream.Position = position;
        }
    }

    public static bool MatchesPattern(this Stream stream, ReadOnlyMemory<byte> pattern, long? offset = null)
        => stream.MatchesPattern(pattern.Span, offset);

    public static bool MatchesPattern(this Stream stream, byte[] pattern, long? offset = null)
        => stream.MatchesPattern(pattern.AsSpan(), offset);

    /// <summary>True when <paramref name="pattern"/> lies anywhere within bytes [start, end) of the stream.</summary>
    public static bool ContainsPattern(this Stream stream, ReadOnlySpan<byte> pattern, (long Start, long End) range)
    {
        var start = Math.Max(0, range.Start);
        var end = Math.Min(stream.Length, range.End);

        if (pattern.IsEmpty || end - start < pattern.Length)
        {
            return false;
        }

        var position = stream.Position;

        try
        {
            var buffer = new byte[end - start];
            stream.Position = start;
            stream.ReadExactly(buffer);
            return buffer.AsSpan().IndexOf(pattern) >= 0;
        }
        finally
        {
            stream.Position = position;
        }
    }

    public static bool ContainsPattern(this FileInfo file, ReadOnlySpan<byte> pattern, (long Start, long End) range)
    {
        using var stream = file.OpenRead();
        return stream.ContainsPattern(pattern, range);
    }

    /// <summary>True when the first character after a byte-order mark and white space is '&lt;'.</summary>
    public static bool CouldBeXml(this Stream stream)
    {
        var position = stream.Position;

        try
        {
            stream.Position = 0;
            using var reader = new StreamReader(stream, detectEncodingFromByteOrderMarks: true, leaveOpen: true);
            int c;

            while ((c = reader.Read()) >= 0 && char.IsWhiteSpace((char)c))
            {
            }

            return c == '<';
        }
        finally
        {
            stream.Position = position;
        }
    }
}
