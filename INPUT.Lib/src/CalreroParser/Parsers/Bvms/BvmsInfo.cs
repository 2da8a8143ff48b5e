/*
 * Reads a BVMS archive index, a text file of key=value lines, to get the archive name and a time
 * zone offset. Parse checks the leading signature, then runs two independent line scans over the
 * same stream. Each scan rewinds to the start itself, so their order does not matter. Lines are
 * found by reading byte by byte up to each newline with ReadUntilByte, then testing the bytes
 * after it against a key prefix.
 */
using CommunityToolkit.HighPerformance.Buffers;

using System.Text;

namespace INPUT.Lib.CalreroParser.Parsers.Bvms;

public record BvmsInfo()
{
    private static ReadOnlyMemory<byte> FileSignature { get; } = "[ArchiveInfo]"u8.ToArray();
    private static ReadOnlyMemory<byte> ChannelSignature { get; } = "ArchiveName="u8.ToArray();
    private static ReadOnlyMemory<byte> TimeZoneSignature { get; } = "TimeZone="u8.ToArray();

    public string ChannelName { get; private init; } = string.Empty;
    public int UtcOffset { get; private init; }

    public static BvmsInfo Parse(Stream stream)
    {
        if (!stream.MatchesPattern(FileSignature.Span))
        {
            throw new InvalidDataException("File is not a BVMS index file.");
        }

        using BinaryReader reader = new(stream, Encoding.ASCII, leaveOpen: true);

        return new BvmsInfo { ChannelName = GetChannelName(reader), UtcOffset = GetUtcOffset(reader) };
    }

    public static string GetChannelName(BinaryReader reader)
    {
        reader.BaseStream.Position = 0;

        bool isFound = false;

        // The check runs only after each newline, so the first line, the header, is never matched
        // as ArchiveName=.
        while (!isFound && reader.BaseStream.Position < reader.BaseStream.Length)
        {
            _ = ReadUntilByte(reader, (byte)'\n');

            isFound = reader.BaseStream.MatchesPattern(ChannelSignature.Span, reader.BaseStream.Position);
        }

        var channelNameStart = reader.BaseStream.Position + ChannelSignature.Length;
        // ReadUntilByte returns the position just past the newline, hence the -1: for
        // 'ArchiveName=Cam1\n' starting at 14, the start is 26, the return is 31 and the length is
        // 4.
        var channelNameLength = ReadUntilByte(reader, (byte)'\n') - channelNameStart - 1;

        reader.BaseStream.Position = channelNameStart;

        // The buffer is pooled and is returned in the finally block.
        SpanOwner<byte> buffer = SpanOwner<byte>.Allocate((int)channelNameLength);
        ReadOnlySpan<byte> channelName = buffer.Span[..reader.Read(buffer.Span)];
        try
        {
            return Encoding.UTF8.GetString(channelName);
        }
        finally
        {
            buffer.Dispose();
        }
    }

    /// <summary>
    /// Consumes bytes up to and including b and returns the position after it, or returns -1 with
    /// the stream left at its end when b never appears.
    /// </summary>
    public static long ReadUntilByte(BinaryReader reader, byte b)
    {
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            if (reader.ReadByte() == b)
            {
                return reader.BaseStream.Position;
            }
        }

        return -1;
    }

    public static int GetUtcOffset(BinaryReader reader)
    {
        reader.BaseStream.Position = 0;

        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            _ = ReadUntilByte(reader, (byte)'\n');

            if (reader.BaseStream.MatchesPattern(TimeZoneSignature.Span, reader.BaseStream.Position))
            {
                var timeZoneStart = reader.BaseStream.Position;
                // Everything from the start of the TimeZone= line to the end of the stream is
                // read, not just that line.
                var bytesLeft = reader.BaseStream.Length - timeZoneStart;

                reader.BaseStream.Position = timeZoneStart;

                using SpanOwner<byte> buffer = SpanOwner<byte>.Allocate((int)bytesLeft);
                ReadOnlySpan<byte> line = buffer.Span[..reader.Read(buffer.Span)];

                // Splits on ';' and parses the second field, so a final line 'TimeZone=UTC;60'
                // gives 60. After this read the stream is at its end, so if parsing fails the loop
                // stops and 0 is returned.
                string[] parts = Encoding.UTF8.GetString(line).Split(';');

                if (parts.Length > 1 && int.TryParse(parts[1], out int offset))
                {
                    return offset;
                }
            }
        }

        return 0;
    }
}
