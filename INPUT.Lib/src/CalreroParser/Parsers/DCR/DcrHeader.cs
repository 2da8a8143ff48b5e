/*
 * Reads the chunk directory of a DCR file and offers typed access to its chunks. Parse finds a
 * "head" trailer 20 or 32 bytes before the end, follows the 64-bit offset stored after it, and
 * reads 24-byte entries (4-byte name, int32 id, int64 position, int64 length) until the trailer.
 * Chunks compare by name, case-insensitively, and by id only, so a probe chunk can fetch the
 * stored entry with its position and length. The extension methods read a chunk's payload, which
 * starts 12 bytes into the chunk and is 20 bytes shorter than it, and derive the wave header,
 * audio channel count and video frame rate from binary or XML payloads.
 */
using System.Globalization;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Parsers.DCR;

public record DcrHeader
{
    public DcrHeader(IReadOnlySet<Chunk> entries)
    {
        Chunks = entries.ToDictionary(k => k);
    }

    private IReadOnlyDictionary<Chunk, Chunk> Chunks { get; }

    public static DcrHeader Parse(BinaryReader reader)
    {
        var stream = reader.BaseStream;
        // Tries 20 before 32; FirstOrDefault yields 0 when neither offset holds "head". A match
        // leaves the reader just past "head", where the directory offset follows.
        var headerLength = ((int[]) [20, 32]).FirstOrDefault(l =>
        {
            stream.Seek(-l, SeekOrigin.End);
            return "head"u8.SequenceEqual(reader.ReadBytes(4));
        });
        if (headerLength == 0)
        {
            throw new InvalidOperationException("Invalid DCR header data.");
        }

        var headerBegin = reader.ReadInt64();

        stream.Position = headerBegin;
        var entries = new HashSet<Chunk>();
        while (stream.Position < stream.Length - headerLength)
        {
            var name = Encoding.ASCII.GetString(reader.ReadBytes(4)).TrimEnd('\0');
            // HashSet.Add ignores an entry whose name and id match an earlier one, so the first
            // occurrence wins.
            entries.Add(new Chunk(name, reader.ReadInt32()) {
                Position = reader.ReadInt64(),
                Length = reader.ReadInt64()
            });
        }

        return new DcrHeader(entries);
    }

    /// <summary>
    /// CallerMemberName makes a property such as Wfmt look up name "Wfmt" with id 0, matched
    /// case-insensitively.
    /// </summary>
    private Chunk? Lookup([System.Runtime.CompilerServices.CallerMemberName] string? name = null, int id = 0) =>
        Lookup(new Chunk(name ?? string.Empty, id));

    public Chunk? Lookup(Chunk chunk) =>
        Chunks.TryGetValue(chunk, out var entry) ? entry : null;

    public Chunk? Wfmt { get => Lookup(); }

    public Chunk? Meta { get => Lookup(); }

    public Chunk? Data { get => Lookup(); }

    public Chunk? Rinf { get => Lookup(); }

    /// <summary>
    /// Unlike Lookup, this match is ordinal and case-sensitive; returns the "vdeo" entries sorted
    /// by id, or null when there are none.
    /// </summary>
    public IReadOnlyList<Chunk>? Videos { get => Chunks.Values
        .Where(x => x.Name.Equals("vdeo", StringComparison.Ordinal))
        .OrderBy(x => x.Id).ToList() is { Count: > 0 } entry ? entry : null; }

    public record struct Chunk(string Name, int Id)
    {
        public long Position { get; init; }
        public long Length { get; init; }

        public readonly bool Equals(Chunk chunk) => string.Equals(Name, chunk.Name, StringComparison.OrdinalIgnoreCase) && Id == chunk.Id;

        /// <summary>
        /// Upper-casing keeps the hash consistent with the case-insensitive Equals.
        /// </summary>
        public override readonly int GetHashCode() => HashCode.Combine(Name.ToUpperInvariant(), Id);
    }
}

public static class DcrHeaderExtensions
{
    public static Wave.WavHeader? WaveHeader(this DcrHeader header, Stream stream)
    {
        ReadOnlySpan<byte> data = default;
        if (header?.Wfmt is { } wfmt)
        {
            data = Read(wfmt, stream);
        }
        else if (header?.Meta is { } meta)
        {
            // A missing FMTDATA element yields a default span, which is empty, so the method
            // returns null.
            data = ReadXml(meta, stream).XPathSelectElement("/Root/META/AUDIO/FMTDATA") is { Value: var valtxt }
                ? Ffmpeg.Ffme.FfmeExtensions.HexToBytes(valtxt)
                : null;
        }
        return data.IsEmpty ? null : new Wave.SpeexWavHeader(data);
    }

    public static int AudioChannels(this DcrHeader header, Stream stream)
    {
        var rinf = header.Rinf
            ?? throw new ArgumentException("File does not define a rinf chunk.");
        var streams = RecordingSessions(ReadXml(rinf, stream));

        // Any channel with TYPEDV 1 means every channel counts; otherwise distinct SYNCH values
        // count, unless all share one. For example, SYNCH 0,1,1,2 gives 3, while four channels all
        // on SYNCH 0 give 4.
        if (streams.Any(x => x.Item3 == 1))
        {
            return streams.Count;
        }

        HashSet<int> distinctStreams = [];
        foreach (var item in streams.Select(x => x.Item2))
        {
            distinctStreams.Add(item);
        }

        return distinctStreams.Count == 1
            ? streams.Count : distinctStreams.Count;
    }

    public static double VideoRate(this DcrHeader header, Stream stream, int index)
    {
        CommunityToolkit.Diagnostics.Guard.IsGreaterThanOrEqualTo(index, 0, nameof(index));

        // Falls back to 25.0 when there is no header, when no vdeo chunk exists for the index and
        // no META chunk exists, or when META lacks a usable RATE.
        return header is not { } h
            ? 25.0
            : h.Videos is { } videos && index < videos.Count
            ? ParseVdeo(stream, videos[index])
            : h.Meta is { } meta
            ? ParseMeta(stream, meta, index)
            : 25.0;


        static double ParseVdeo(Stream f, DcrHeader.Chunk chunk)
        {
            // leaveOpen is true so disposing the reader leaves the caller's stream open; the rate
            // is the int32 stored 12 bytes before the chunk's end.
            using var reader = new BinaryReader(f, Encoding.ASCII, true);
            f.Position = chunk.Position + chunk.Length - 12;
            return reader.ReadInt32();
        }

        static double ParseMeta(Stream i, DcrHeader.Chunk chunk, int index)
        {
            var items = ReadXml(chunk, i).XPathSelectElements("/Root/META/VIDEO//ITEM").ToList();
            return index < items.Count && double.TryParse(items[index].Attribute("RATE")?.Value ?? string.Empty,
                CultureInfo.InvariantCulture, out var rate)
                ? rate
                : 25.0;
        }
    }

    private static ReadOnlySpan<byte> Read(this DcrHeader.Chunk chunk, Stream stream)
    {
        // Rejects chunks too short to hold the 20 framing bytes, starting outside the stream, or
        // whose payload could not fit in an array or in the stream after the 12-byte prefix. For
        // example, Position 1000 and Length 120 read 100 bytes from offset 1012.
        if (chunk.Length < 20 || chunk.Position < 0 || chunk.Position > stream.Length
            || chunk.Length - 20 > Array.MaxLength
            || chunk.Length - 20 > stream.Length - chunk.Position - 12)
        {
            throw new InvalidOperationException($"Couldn't read the entire {chunk.Name} header.");
        }

        Span<byte> buf = new byte[chunk.Length - 20];

        stream.Position = chunk.Position + 12;
        // A single Read must fill the buffer; a short read throws rather than returning partial
        // data.
        if (stream.Read(buf) != buf.Length)
        {
            throw new InvalidOperationException($"Couldn't read the entire {chunk.Name} header.");
        }

        return buf;
    }

    private static XDocument ReadXml(this DcrHeader.Chunk chunk, Stream stream)
    {
        var buf = chunk.Read(stream);
        // NUL padding around the text is trimmed before XML parsing.
        return XDocument.Parse(Encoding.ASCII.GetString(buf).Trim('\0'));
    }

    internal static List<(int, int, int)> RecordingSessions(XDocument rinf)
    {
        // Each session keeps only channels whose three attributes all parse, deduplicated and
        // sorted by NUMBCH; the session with the most channels wins, the first among equal counts,
        // and an empty list results when none qualifies.
        return rinf.XPathSelectElements("/Root/LISTSESS/RECSESS")
            .Select(session => session.XPathSelectElements("./LISTCHA/RECCHA")
                .Select(element => element switch
                {
                    var v when int.TryParse(element.Attribute("NUMBCH")?.Value, CultureInfo.InvariantCulture, out var number)
                        && int.TryParse(element.Attribute("SYNCH")?.Value, CultureInfo.InvariantCulture, out var stream)
                        && int.TryParse(element.Attribute("TYPEDV")?.Value, CultureInfo.InvariantCulture, out var type)
                        => new { valid = true, number, stream, type },
                    _ => new { valid = false, number = -1, stream = -1, type = -1 }
                })
                .Where(x => x.valid)
                .DistinctBy(x => x.number).OrderBy(x => x.number)
                .Select(x => (x.number, x.stream, x.type)).ToList())
            .Where(x => x.Count > 0).OrderByDescending(x => x.Count).FirstOrDefault([]).ToList();
    }
}
