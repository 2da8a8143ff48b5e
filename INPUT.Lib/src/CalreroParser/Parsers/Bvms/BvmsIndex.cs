/*
 * Reads a signed index file into frame entries grouped by id. Parse checks the signature and reads
 * a header giving the first entry's position and the entry stride. It then walks entries to the
 * end of the stream, shifting each timestamp by the caller's offset.
 */
using System.Text;

namespace INPUT.Lib.CalreroParser.Parsers.Bvms;

public record BvmsIndex
{
    /// <summary>
    /// Parse rejects any stream not starting with these 17 bytes.
    /// </summary>
    public static ReadOnlyMemory<byte> Signature { get; } = new byte[]
    {
        0x53, // S
        0x49, // I
        0x47, // G
        0x4E, // N
        0x41, // A
        0x54, // T
        0x55, // U
        0x52, // R
        0x00,
        0x00,
        0x00,
        0x42, // B
        0x15,
        0x00,
        0x00,
        0x00,
        0x10,
    };

    /// <summary>
    /// Keyed by entry id; each list keeps file order.
    /// </summary>
    private readonly Dictionary<long, List<BvmsFrame>> _groups;

    /// <summary>
    /// Initializes a new instance of the <see cref="BvmsIndex"/> class.
    /// </summary>
    public BvmsIndex()
    {
        _groups = new Dictionary<long, List<BvmsFrame>>();
    }

    private Dictionary<long, List<BvmsFrame>> Groups => this._groups;

    /// <summary>
    /// The inner lists are the index's own lists, not copies.
    /// </summary>
    public List<IReadOnlyList<BvmsFrame>> GetFrameGroups()
    {
        var list = new List<IReadOnlyList<BvmsFrame>>();
        foreach (var group in this.Groups)
        {
            list.Add(group.Value);
        }

        return list;
    }
    
    public static BvmsIndex Parse(Stream stream, int utcOffset)
    {
        if (!stream.MatchesPattern(Signature.Span))
        {
            throw new InvalidDataException("File is not a BVMS index file.");
        }
        
        var index = new BvmsIndex();
        using var reader = new BinaryReader(stream, Encoding.ASCII, true);
        
        // Both header fields are little-endian, as BinaryReader reads them.
        stream.Position = Signature.Length;
        var start = reader.ReadUInt16();
        var entrySize = reader.ReadUInt16();

        if (start >= stream.Length)
        {
            throw new InvalidOperationException(
                $"Received a start position of {start} that is greater than the stream length of {stream.Length}.");
        }
        
        stream.Position = start;
        
        // Each entry has a 1-byte header followed by an 8-byte timestamp and 4-byte id, offset and length.
            
        while (stream.Position < stream.Length) {
            var magic = stream.Position;
            // The one-byte entry header is skipped unread.
            stream.Position += 1;
            
            var timestamp = reader.ReadInt64();
            var boxId = reader.ReadUInt32();
            var offset = reader.ReadUInt32();
            var length = reader.ReadUInt32();
            
            // Seeking by entrySize skips bytes past the 21 read; a truncated last entry makes
            // BinaryReader throw EndOfStreamException.
            stream.Position = magic + entrySize;

            if (!index.Groups.TryGetValue(boxId, out var frameGroup))
            {
                frameGroup = [];
                index.Groups[boxId] = frameGroup;
            }
            
            // Windows file time to UTC, then minus utcOffset minutes: an offset of 60 turns 12:00
            // into 11:00.
            frameGroup.Add(new()
            {
                XFile = boxId,
                Length = length,
                Offset = offset,
                Timestamp = DateTime.FromFileTimeUtc(timestamp).AddMinutes(-utcOffset),
            });
        }

        return index;
    }
}
