/*
 * Reads one archive entry: after the marker come a track count and the offset of the following
 * entry, then that many tracks laid end to end, then a chain of chunk lists starting right after
 * the last track. CarbonContainer walks entries through NextEntry, and this entry's NextEntry also
 * bounds how far its chunk-list chain may run.
 */
using System.Text;
using CommunityToolkit.Diagnostics;

namespace INPUT.Lib.CalreroParser.Parsers.Carbon;

public record ArchiveEntry(long? Offset) : CarbonAtomBase<ArchiveEntry>(Offset)
{
    private const uint ChunkListFourCc = 0x98766666;

    protected override Type EqualityContract => typeof(ArchiveEntry);
    public override uint FourCc => 2557887556;

    private long? _nextEntry;

    public long? NextEntry
    {
        get => _nextEntry;
        set => _nextEntry = value;
    }

    private readonly IReadOnlyList<Track> _tracks = [];
    public IReadOnlyList<Track> Tracks
    {
        get => _tracks;
        init => _tracks = value;
    }

    private readonly IReadOnlyList<ChunkList> _chunkLists = [];
    public IReadOnlyList<ChunkList> ChunkLists
        {
        get => _chunkLists;
        init => _chunkLists = value;
        }

    protected override ArchiveEntry Parse(BinaryReader reader)
    {
        var tracks = reader.ReadInt32();
        var next = reader.ReadInt64();
        // A negative stored offset means there is no following entry.
        var nextEntry = next >= 0 ? next : (long?)null;

        var headerEnd = reader.BaseStream.Position;
        // Length covers only the marker and these two fields, not the tracks or chunk lists; from
        // an Offset of 100 the fields end at 116, giving 16.
        var headerLength = Offset.HasValue ? headerEnd - Offset.Value : (long?)null;
        var trackList = ParseTracks(reader, tracks).ToList();
        IReadOnlyList<ChunkList> chunkList = Array.Empty<ChunkList>();
        // Chunk lists are only looked for when at least one track was parsed.
        if (trackList.Count > 0)
            {
            // Just skip ahead to the end of the header
            reader.BaseStream.Position = trackList[^1].Offset + trackList[^1].Length
                                         ?? throw new InvalidOperationException("Could not skip past entry header.");
            chunkList = ParseEntries(reader.BaseStream, nextEntry).ToList();

            }
        return this with
        {
            NextEntry = nextEntry,
            Length = headerLength,
            Tracks = trackList,
            ChunkLists = chunkList
        };
    }

    private static IEnumerable<ChunkList> ParseEntries(Stream stream, long? maximum)
        {
        using var reader = new BinaryReader(stream, Encoding.ASCII, true);
        while (true)
            {
            // The chain ends at the first position that does not hold the chunk-list marker.
            if (reader.ReadUInt32() != ChunkListFourCc) break;

            var entry = new ChunkList(stream.Position - 4).Parse(stream);
            if (entry is null) break;

            yield return entry;

            if (entry.Next is not { } next) break;
            // A further chunk list is only followed while its offset lies below the next entry's
            // offset.
            if (maximum.HasValue && !(maximum > next)) break;

            stream.Position = next;
            }
        }
    
    internal static IEnumerable<Track> ParseTracks(BinaryReader reader, int count)
    {
        var position = reader.BaseStream.Position;
        for (var i = 0; i < count; i++)
        {
            var track = new Track(position).Parse(reader.BaseStream);
            // A track without a length ends the list early, since the next track's position cannot
            // be computed from it.
            if (track.Length is not { } length)
            {
                yield break;
            }
            
            yield return track;
            position += length;
        }
    }
}
