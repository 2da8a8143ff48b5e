/*
 * Reads the frame index of a file that starts with the SYN-AV-2 identifier, and for files whose
 * name ends in "_1" also reads an SPS and PPS header. Parse first drains the lazy ReadIndex into a
 * list, which leaves the stream at the end of the frame list. ReadHeader then reads from that
 * position, so the two must run in that order. Index values come through BinaryReader, which reads
 * little-endian, while header lengths use BigEndianReader.
 */
using System.Buffers.Binary;
using System.IO;
using System.Text;
using CommunityToolkit.HighPerformance.Helpers;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Utilities.H264;

namespace INPUT.Lib.CalreroParser.Parsers.Synetics;

public record SyneticsIndex(FileInfo File)
{
    public static ReadOnlyMemory<byte> Identifier { get; } = "SYN-AV-2"u8.ToArray();

    private const  int                                StartOfIndex = 12; 
    public IReadOnlyList<SyneticsFrame> Frames { get; init; } = Array.Empty<SyneticsFrame>();
    public ReadOnlyMemory<byte>       Header { get; init; }

    public static SyneticsIndex Parse(FileInfo file)
    {
        using var stream = file.OpenRead();
        using var reader = new BinaryReader(stream);

        var frames    = new List<SyneticsFrame>();
        frames.AddRange(ReadIndex(reader));
       IReadOnlyList<SyneticsFrame> framesRO = frames.AsReadOnly();
       var header = ReadOnlyMemory<byte>.Empty;
       var nameWithoutExtension = Path.GetFileNameWithoutExtension(file.Name);
       if (nameWithoutExtension.Substring(nameWithoutExtension.Length - 2) == "_1")
        {
           header = ReadHeader(stream);
        }


        return new SyneticsIndex(file) { Frames = framesRO, Header = header };
    }

    private static IEnumerable<SyneticsFrame> ReadIndex(BinaryReader reader)
    {
        var stream = reader.BaseStream;

        // A file without the identifier yields no frames, so Frames ends up empty.
        if (!stream.MatchesPattern(Identifier.Span)) yield break;

        // Offset 12 holds three 32-bit values: the version, then the absolute start and end of the
        // frame list.
        stream.Position = StartOfIndex;

        reader.ReadInt32(); // fileVersion

        var frameListBegin = reader.ReadInt32();
        var frameListEnd   = reader.ReadInt32();

        stream.Position = frameListBegin;

        // Each entry is 26 bytes: 4 for the id, 4 for the length, two 2-byte halves, 8 for the
        // date and 6 skipped. The loop stops once the position reaches frameListEnd.
        while (stream.Position < frameListEnd)
        {
            var id      = reader.ReadInt32();
            var length  = reader.ReadInt32();
            // The first 16-bit value becomes the high half, so 0x0001 followed by 0x0002 gives
            // 0x00010002.
            var catIdk  = (reader.ReadUInt16() << 16 | reader.ReadUInt16());
            var dateInt = reader.ReadUInt64();

            // Date fields are packed from the low bit up: day in bits 0-4, month in 5-8, year in
            // 9-20 (its width of 12 reuses StartOfIndex), hour in 21-25, minute in 26-31 and
            // second in 32-37.
            var day       = (int)BitHelper.ExtractRange(dateInt, 0,            5);
            var month     = (int)BitHelper.ExtractRange(dateInt, 5,            4);
            var year      = (int)BitHelper.ExtractRange(dateInt, 9, StartOfIndex);
            var hour      = (int)BitHelper.ExtractRange(dateInt, 21,          5);
            var minute    = (int)BitHelper.ExtractRange(dateInt, 26,          6);
            var second    = (int)BitHelper.ExtractRange(dateInt, 32,          6);
            // A field out of range, such as a month of 0, makes the DateTime constructor throw,
            // which ends the enumeration.
            var timestamp = new DateTime(year, month, day, hour, minute, second);

            // skip 6 bytes 2 int16 uint idk.
            stream.Position += 6;

            // Fine to use this because our end will be a length.
            yield return new SyneticsFrame(catIdk, id, length) { Timestamp = timestamp };
        }

        // Set our position back our thing.
        stream.Position = frameListEnd;
    }

    private static ReadOnlyMemory<byte> ReadHeader(Stream stream)
    {
        // SPS within vid gets read for some reason? trying anyways.....
        using var reader = new BigEndianReader(stream, Encoding.Unicode, true);

        // The 8 bytes after the frame list are skipped, and a length-prefixed SPS and then a
        // length-prefixed PPS follow.
        stream.Position += 8;
        var  sequenceLength = ReadLength(reader, stream);
        var  sequenceData   = reader.ReadBytes(sequenceLength);
        var  ppsLength      = ReadLength(reader, stream);
        var  ppsData        = reader.ReadBytes(ppsLength);

        // The result is the indicator bytes, the SPS bytes, the indicator again and then the PPS
        // bytes.
        var data = new List<byte>();

        // add SPS to buff
        foreach (var b in NalHeader.Indicator.Span) data.Add(b);

        foreach (var b in sequenceData) data.Add(b);
        // add PPS to buff
        foreach (var b in NalHeader.Indicator.Span) data.Add(b);

        foreach (var b in ppsData) data.Add(b);

        return data.ToArray();
    }

    /// <summary>
    /// A negative length, or one longer than the bytes left, throws InvalidDataException before
    /// anything is read; for example, 120 with 100 bytes left throws.
    /// </summary>
    private static int ReadLength(BigEndianReader reader, Stream stream)
    {
        var length = reader.ReadInt32();
        if (length < 0 || length > stream.Length - stream.Position)
            throw new InvalidDataException("Header length exceeds the remaining file data.");
        return length;
    }
}
