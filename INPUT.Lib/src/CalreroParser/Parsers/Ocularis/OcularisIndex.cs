/*
 * Parses an Ocularis index. After the signature check, it reads fixed 36-byte chunk records from
 * offset 20800 to the end of the stream, then the NUL-terminated channel name at offset 2057.
 */
using System.Text;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.CalreroParser.Parsers.Ocularis;

/// <summary>
/// Represents an Ocularis index file.
/// </summary>
public record OcularisIndex
{
    public static ReadOnlyMemory<byte> Signature { get; } = "Oculari5"u8.ToArray().AsMemory();
    
    private const long FrameListStart = 20800;
    private const long ChannelNameStart = 2057;
    
    /// <summary>
    /// Lazily reads characters from the name offset up to the first NUL. It seeks on its own, so
    /// the reader must stay open until the sequence is consumed.
    /// </summary>
    internal static IEnumerable<char> Chars(BinaryReader reader)
    {
        reader.BaseStream.Position = ChannelNameStart;

        char c;
        while ((c = reader.ReadChar()) != '\0')
        {
            yield return c;
        }
    }

    public string Name { get; init; } = string.Empty;
    public IReadOnlyDictionary<long, OcularisChunk> Chunks { get; init; } = new Dictionary<long, OcularisChunk>();
    
    public static OcularisIndex Parse(Stream stream)
    {
        if (!stream.MatchesPattern(Signature.Span))
        {
            throw new InvalidDataException("File is not an Ocularis index file.");
        }
        
        var chunks = new List<OcularisChunk>();
        using var reader = new BinaryReader(stream, Encoding.ASCII, true);
        stream.Position = FrameListStart;
        while (stream.Position < stream.Length)
        {
            // Record layout: start and end as Unix milliseconds, 12 skipped bytes, a 32-bit offset
            // and 4 skipped bytes. A trailing partial record makes the reader throw
            // EndOfStreamException.
            var start = DateTimeOffset.FromUnixTimeMilliseconds(reader.ReadInt64()).UtcDateTime;
            var end = DateTimeOffset.FromUnixTimeMilliseconds(reader.ReadInt64()).UtcDateTime;
            stream.Position += 12;
            var offset = reader.ReadInt32();
            stream.Position += 4;
            chunks.Add(new OcularisChunk(offset, start, end - start));
        }
        
        // A repeated offset makes ToDictionary throw.
        return new OcularisIndex
        {
            Name = new string(Chars(reader).ToArray()),
            Chunks = chunks.ToDictionary(x => x.Offset)
        };
    }
}
