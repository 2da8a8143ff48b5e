/*
 * Builds Vision and AV3 recordings in memory, writes them to a per-test temporary directory, and
 * runs them through the library's detector and parser as resolved from its service registrations.
 * Vision files are made from hand-encoded NRBF records. AV3 bodies are made from ISO-style boxes
 * whose sample tables point into an mdat. AV3 metadata XML ties several bodies into one recording.
 * The Node helper turns each saved path into the input node the parser expects, going through the
 * file aggregator first, so grouping by the aggregator is part of what is tested.
 */
using System.Globalization;
using System.Text;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.CalreroParser.Parsers.Av3;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Lib.Tests;

/// <summary>
/// The Vision and AV3 formats, detected and parsed through the services the app resolves, on files each test
/// writes byte by byte from what the format's models read.
/// </summary>
public sealed class VisionAv3ParserTests : IDisposable
{
    private static readonly DateTime Start = new(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// xUnit creates a fresh instance per test, so each test writes into its own directory. Dispose
    /// removes it together with every output subdirectory.
    /// </summary>
    private readonly DirectoryInfo _Dir = Directory.CreateTempSubdirectory("vision-av3");

    private readonly ServiceProvider _Services = new ServiceCollection().AddLogging().AddInputLib().BuildServiceProvider();

    public void Dispose()
    {
        _Services.Dispose();
        _Dir.Delete(true);
    }

    [Fact]
    public async Task Vision_streams_become_segments_with_their_pre_frame_and_wave_header()
    {
        // Header record (its map gives the index start), the frame data, then the index record, the stream
        // count and per stream its record, frame count and (offset, size) pairs.
        byte[] pre = [0, 0, 0, 1, 0x67, 1], v1 = [0, 0, 0, 1, 0x65, 2, 2], v2 = [0, 0, 0, 1, 0x41, 3], a1 = [0x7F, 0x7F], a2 = [0x10, 0x10];
        // The index start is a long and always takes eight bytes, so the header's length does not
        // depend on its value. Header(0).Length therefore gives the offset where the frame data
        // begins.
        byte[] Header(long indexStart) => new Nrbf("Header", ("map", new Nrbf("lbd.Common.Runtime.Serialization.Map", ("index start", indexStart)))).ToArray();
        var at = Header(0).Length;
        // Relative to at, v1 sits at 0 (7 bytes), v2 at 7 (6 bytes), a1 at 13 and a2 at 15. These
        // match the (offset, size) pairs passed to Frames below.
        byte[] data = [.. v1, .. v2, .. a1, .. a2];
        // Writes the frame count as an int, then for each frame an absolute long offset (at plus
        // its data offset) and a long size.
        byte[] Frames(params (int Offset, int Size)[] frames) => [.. BitConverter.GetBytes(frames.Length), .. frames.SelectMany(f => (byte[])[.. BitConverter.GetBytes((long)at + f.Offset), .. BitConverter.GetBytes((long)f.Size)])];
        // The header points just past the frame data, which is where the Index record and the
        // stream count begin.
        var path = Save("cam.vis", [.. Header(at + data.Length), .. data, .. new Nrbf("Index", ("source dvr name", "Bus 7")).ToArray(), .. BitConverter.GetBytes(2),
            .. new Nrbf("Stream", ("stream type", "Video"), ("source dvr name", "Bus 7"), ("frames per second", 25.0), ("pre frame", pre)).ToArray(), .. Frames((0, 7), (7, 6)),
            .. new Nrbf("Stream", ("stream type", "Audio"), ("source dvr name", "Bus 7"), ("encoding", "MU LAW"), ("channels", (short)1), ("samples per second", 8000),
                ("bits per sample", (short)8), ("block align", (short)1), ("average bytes per second", 8000)).ToArray(), .. Frames((13, 2), (15, 2))]);

        var node = await Node(path);
        Assert.Equal("Vision", Detector.DetectFormat(node)!.Name);
        var segments = await Parser.ParseSegments(node, _Dir.CreateSubdirectory("out"));

        Assert.Equal([CalreroParsedSegmentType.Video, CalreroParsedSegmentType.Audio], segments.Select(s => s.SegmentType));
        // Both channels carry the recorder's name, so each gets its position appended.
        Assert.Equal(["Bus 7 1", "Bus 7 2"], segments.Select(s => s.ChannelName));
        Assert.Equal(25, segments[0].FramesPerSecond);
        Assert.Equal([.. pre, .. v1, .. v2], File.ReadAllBytes(segments[0].FileLocation!));
        // The 6-byte pre frame comes first, so v1 starts at 6 and v2 at 6 + 7 = 13.
        Assert.Equal([6L, 13L], segments[0].Frames.Select(f => f.BytePosition));
        var wav = File.ReadAllBytes(segments[1].FileLocation!);
        // In a canonical RIFF/WAVE file the fmt chunk's fields begin at byte 20, after the 12-byte
        // RIFF header and the 8-byte chunk header.
        Assert.Equal((WavFormat.Mulaw, 8000, 8000), (new WavHeader(wav.AsSpan(20)).WavFormat, new WavHeader(wav.AsSpan(20)).SampleRate, new WavHeader(wav.AsSpan(20)).ByteRate));
        Assert.Equal([.. a1, .. a2], wav[^4..]);
    }

    [Fact]
    public async Task Av3_bodies_parse_alone_and_as_the_recording_their_metadata_lists()
    {
        // Two video bodies whose boundary repeats the frame at second 1, and one audio body.
        var v1 = Save("v1.av3", Av3(false, (0, [1, 1, 1]), (1, [2, 2])));
        Save("v2.av3", Av3(false, (1, [2, 2]), (2, [3, 3, 3])));
        var a1 = Save("a1.av3", Av3(true, (0, [7, 7, 7, 7]), (1, [8, 8, 8, 8])));

        var node = await Node(v1);
        // Both bodies carry the same marker at 572. Only the audio marker bytes set in Av3
        // separate the audio format from the video one.
        Assert.IsType<Av3vFormat>(Detector.DetectFormat(node));
        Assert.IsType<Av3aFormat>(Detector.DetectFormat(await Node(a1)));
        var video = Assert.Single(await Parser.ParseSegments(node, _Dir.CreateSubdirectory("out")));
        Assert.Equal(CalreroParsedSegmentType.Video, video.SegmentType);
        // The psmh seconds are counted from the epoch value that Start equals, so second n becomes
        // Start plus n seconds.
        Assert.Equal([Start, Start.AddSeconds(1)], video.Frames.Select(f => f.Timestamp!.Value));
        // stss lists only sample 1, so only the first frame is a reference frame.
        Assert.Equal([CalreroParsedFrame.FrameTypes.Reference, CalreroParsedFrame.FrameTypes.NonReference], video.Frames.Select(f => f.FrameType));
        Assert.Equal([1, 1, 1, 2, 2], File.ReadAllBytes(video.FileLocation!));

        // Each File element names a body by file name, with its channel (ch) and its data type (v
        // or a). The GPS block gives one fix.
        var meta = Save("rec_m.xml", Encoding.UTF8.GetBytes("""
            <Meta><EventId>E1</EventId><File ch="1" dtype="v"><F-Name>v1.av3</F-Name></File><File ch="1" dtype="v"><F-Name>v2.av3</F-Name></File>
            <File ch="1" dtype="a"><F-Name>a1.av3</F-Name></File><GPS><GPS_TS>2024-01-01T00:00:01Z</GPS_TS><Latitude>51.5-N</Latitude><Longitude>0.25-W</Longitude></GPS></Meta>
            """));
        node = await Node(meta);
        var format = Detector.DetectFormat(node);
        Assert.IsType<Av3MetaXmlFormat>(format);
        var segments = await Parser.ParseSegments(node, _Dir.CreateSubdirectory("out2"));

        Assert.Equal([CalreroParsedSegmentType.Video, CalreroParsedSegmentType.Audio], segments.Select(s => s.SegmentType));
        Assert.Equal(["1", "1"], segments.Select(s => s.ChannelName));
        // The second body's repeat of second 1 is cut, and the frames are numbered on across the bodies.
        Assert.Equal([Start, Start.AddSeconds(1), Start.AddSeconds(2)], segments[0].Frames.Select(f => f.Timestamp!.Value));
        Assert.Equal([0, 1, 2], segments[0].Frames.Select(f => f.Index));
        Assert.Equal([1, 1, 1, 2, 2, 3, 3, 3], File.ReadAllBytes(segments[0].FileLocation!));
        // Only the last eight bytes are compared, which is where the audio frame data ends up in
        // the output.
        Assert.Equal([7, 7, 7, 7, 8, 8, 8, 8], File.ReadAllBytes(segments[1].FileLocation!)[^8..]);
        // The GPS fix comes from the format's own Parse result, not from the segments
        // ParseSegments returns.
        var fix = Assert.Single(Assert.Single((await format!.Parse(node, new FormatCarvingOptions(_Dir.CreateSubdirectory("out3")))).ParsedGpsSegments).GpsFrames);
        // The hemisphere suffix sets the sign: N stays positive and W turns 0.25 into -0.25.
        Assert.Equal((51.5, -0.25, Start.AddSeconds(1)), (fix.Latitude, fix.Longitude, fix.TimeStamp));
    }

    [Fact]
    public async Task Av3_body_with_64_bit_chunk_offsets_reads_its_frames_there()
    {
        var node = await Node(Save("v1.av3", Av3(false, true, (0, [1, 1, 1]), (1, [2, 2]))));

        var video = Assert.Single(await Parser.ParseSegments(node, _Dir.CreateSubdirectory("out")));
        Assert.Equal([1, 1, 1, 2, 2], File.ReadAllBytes(video.FileLocation!));
    }

    [Fact]
    public async Task Av3_gps_reads_its_dot_decimals_under_a_comma_decimal_culture()
    {
        Save("v1.av3", Av3(false, (0, [1, 1, 1])));
        var node = await Node(Save("rec_m.xml", Encoding.UTF8.GetBytes("""
            <Meta><EventId>E1</EventId><File ch="1" dtype="v"><F-Name>v1.av3</F-Name></File>
            <GPS><GPS_TS>2024-01-01T00:00:01Z</GPS_TS><Latitude>51.5-N</Latitude><Longitude>0.25-W</Longitude></GPS></Meta>
            """)));
        var culture = CultureInfo.CurrentCulture;
        // A culture built from the invariant one but with comma decimals and dot grouping. Parsing
        // "51.5" with the current culture would not give 51.5 here.
        CultureInfo.CurrentCulture = new CultureInfo("") { NumberFormat = { NumberDecimalSeparator = ",", NumberGroupSeparator = "." } };
        try
        {
            var result = await Detector.DetectFormat(node)!.Parse(node, new FormatCarvingOptions(_Dir.CreateSubdirectory("out")));
            var fix = Assert.Single(Assert.Single(result.ParsedGpsSegments).GpsFrames);
            Assert.Equal((51.5, -0.25), (fix.Latitude, fix.Longitude));
        }
        finally
        {
            // CurrentCulture is restored even when an assertion fails, so later code on this
            // thread is not parsed under the comma culture.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public async Task Nrbf_file_without_the_index_map_is_not_claimed()
    {
        // The file starts with an Index record, not the Header whose map gives the index start, so
        // detection must not claim it.
        var path = Save("other.bin", new Nrbf("Index", ("source dvr name", "Bus 7")).ToArray());

        Assert.Equal(CalreroParseResult.ParseResultStatus.NotDetected, Parser.Detect(await Node(path)));
    }

    private IFormatDetector Detector => _Services.GetRequiredService<IFormatDetector>();

    private ICalreroParser Parser => _Services.GetRequiredService<ICalreroParser>();

    private string Save(string name, byte[] bytes)
    {
        var path = Path.Combine(_Dir.FullName, name);
        File.WriteAllBytes(path, bytes);
        return path;
    }

    /// <summary>Groups the path as the file list does, then makes the input node the app would.</summary>
    private async Task<FileInputNodeData> Node(string path)
    {
        // The aggregator must return exactly one item for the path. An AggregateItem contributes
        // its source path and file grouping, and any other item leaves the path as saved with
        // default aggregate info.
        var item = Assert.Single((await _Services.GetRequiredService<IFileAggregator>().AggregateFiles([path], default)).Items);
        var (source, aggregate) = item is AggregateItem a ? (a.Source.FullName, new AggregateMediaInfo(a.Type, a.Files)) : (path, AggregateMediaInfo.Default);
        return new FileInputNodeData(new object(), Path.GetFileName(source), ForceInputCodec.Auto, null, NodeDataTypes.SameAsSource,
            new Metadata(), source, source, InputNodeState.None, 1, string.Empty) { AggregateInfo = aggregate };
    }

    /// <summary>
    /// An AV3 body: a 1024-byte free box with "WJ-VR30" at 572 (audio also 1A at 0x297 and 00 01 02 00 at 0x2CC),
    /// moov/trak holding one chunk of the frames (stsz, stco, stsc, stss: the first frame is the key frame) and the
    /// psmh times (16-byte entries, epoch seconds at 4), then mdat with the frames.
    /// </summary>
    private static byte[] Av3(bool audio, params (int Second, byte[] Data)[] frames) => Av3(audio, false, frames);

    /// <summary>The same body, with a co64 box (64-bit chunk offsets) in place of stco when co64 is set.</summary>
    private static byte[] Av3(bool audio, bool co64, params (int Second, byte[] Data)[] frames)
    {
        // 1016 content bytes plus the 8-byte box header make the free box 1024 bytes. The file
        // offsets in the summary are shifted back by those 8 bytes.
        var head = new byte[1016];
        "WJ-VR30"u8.CopyTo(head.AsSpan(572 - 8));
        if (audio)
        {
            head[0x297 - 8] = 0x1A;
            // Sets the bytes after 0x2CC to 01 and 02, leaving its neighbours zero, to give 00 01
            // 02 00.
            head[0x2CC - 8 + 1] = 1;
            head[0x2CC - 8 + 2] = 2;
        }

        var n = (uint)frames.Length;
        // A full box, whose four zero bytes are version and flags, followed by its values as
        // big-endian 32-bit words.
        byte[] Full(string type, params uint[] values) => Box(type, [0, 0, 0, 0, .. values.SelectMany(Be32)]);
        // stsz has sample size 0, so n per-sample sizes follow. stco has one chunk at dataAt,
        // while co64 writes the same offset as a high word of 0 and a low word of dataAt. stsc
        // puts all n samples in chunk 1, and stss marks sample 1 as the key frame. psmh has 14
        // zero bytes, the count n, then one 16-byte entry per frame with its epoch seconds at byte
        // 4.
        byte[] Moov(uint dataAt) => Box("moov", Box("trak", [
            .. Box("mdia", Box("minf", Box("stbl", [.. Full("stsz", [0, n, .. frames.Select(f => (uint)f.Data.Length)]), .. (co64 ? Full("co64", 1, 0, dataAt) : Full("stco", 1, dataAt)),
                .. Full("stsc", 1, 1, n, 1), .. Full("stss", 1, 1)]))),
            .. Box("psmh", [.. new byte[14], .. Be32(n), .. frames.SelectMany(f => (byte[])[0, 0, 0, 0, .. Be32((uint)(1_704_067_200 + f.Second)), 0, 0, 0, 0, 0, 0, 0, 0])])]));
        // The frame data starts after the 1024-byte free box, the moov box and mdat's 8-byte
        // header. Moov(0) gives moov's length because the offset is fixed-width, so its value does
        // not change the size.
        return [.. Box("free", head), .. Moov((uint)(1024 + Moov(0).Length + 8)), .. Box("mdat", [.. frames.SelectMany(f => f.Data)])];
    }

    private static byte[] Be32(uint value) => [(byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value];

    /// <summary>
    /// The 32-bit size counts the 8-byte header as well as the content.
    /// </summary>
    private static byte[] Box(string type, byte[] content) => [.. Be32((uint)content.Length + 8), .. Encoding.ASCII.GetBytes(type), .. content];

    /// <summary>
    /// One NRBF payload (MS-NRBF): the header (root 1), library 2, this class record with its member types and
    /// values, and the message end. Members: short, int, long and double as primitives, a string as a string
    /// record, a byte[] as a primitive array, an <see cref="Nrbf"/> as a nested class record.
    /// </summary>
    private sealed record Nrbf(string Type, params (string Name, object Value)[] Members)
    {
        public byte[] ToArray()
        {
            using var ms = new MemoryStream();
            using var w = new BinaryWriter(ms);
            // Serialization header record: type 0, root object id 1, header id -1, version 1.0.
            w.Write((byte)0); w.Write(1); w.Write(-1); w.Write(1); w.Write(0);
            // BinaryLibrary record (type 12) with library id 2. Every class record refers to this
            // library.
            w.Write((byte)12); w.Write(2); w.Write("Recorder");
            var id = 0;
            // Object ids run 1, 3, 4 and on, skipping 2, which the library uses. The root class
            // gets id 1, matching the header's root id.
            int Next() => ++id == 2 ? ++id : id;
            Write(this);
            // MessageEnd record (type 11).
            w.Write((byte)11);
            return ms.ToArray();

            void Write(Nrbf record)
            {
                // ClassWithMembersAndTypes record (type 5): object id, class name, member count,
                // then the member names.
                w.Write((byte)5); w.Write(Next()); w.Write(record.Type); w.Write(record.Members.Length);
                Array.ForEach(record.Members, m => w.Write(m.Name));
                // BinaryType per member: 0 primitive, 1 string, 4 class, 7 primitive array.
                Array.ForEach(record.Members, m => w.Write((byte)(m.Value switch { string => 1, Nrbf => 4, byte[] => 7, _ => 0 })));
                foreach (var (_, value) in record.Members)
                {
                    switch (value)
                    {
                        // Additional type info for a class member is its class name and library id
                        // 2. For a byte array it is primitive type 2, which is Byte.
                        case Nrbf nested: w.Write(nested.Type); w.Write(2); break;
                        case byte[]: w.Write((byte)2); break;
                        case string: break;
                        // Primitive type codes: 7 Int16, 8 Int32, 9 Int64; any other value is
                        // typed 6, Double.
                        default: w.Write((byte)(value switch { short => 7, int => 8, long => 9, _ => 6 })); break;
                    }
                }
                // The library id this class record belongs to.
                w.Write(2);
                foreach (var (_, value) in record.Members)
                {
                    switch (value)
                    {
                        // A nested class record is written inline as the member value, and takes
                        // the next object id.
                        case Nrbf nested: Write(nested); break;
                        case string s: w.Write((byte)6); w.Write(Next()); w.Write(s); break;
                        // ArraySinglePrimitive record (type 15): object id, length, element type
                        // Byte, then the raw bytes.
                        case byte[] b: w.Write((byte)15); w.Write(Next()); w.Write(b.Length); w.Write((byte)2); w.Write(b); break;
                        case short x: w.Write(x); break;
                        case int x: w.Write(x); break;
                        case long x: w.Write(x); break;
                        case double x: w.Write(x); break;
                    }
                }
            }
        }
    }
}
