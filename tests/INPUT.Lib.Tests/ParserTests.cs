using System.Buffers.Binary;
using System.Text;
using INPUT.Lib;
using INPUT.Lib.CalreroParser;
using INPUT.Common.Utilities;
using INPUT.Lib.CalreroParser.Norderio.Model;
using INPUT.Lib.FileList;
using INPUT.Lib.Gps;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace INPUT.Lib.Tests;

/// <summary>
/// Format detection and parsing through the parser the app resolves (<see cref="ICalreroParser"/>),
/// on small files each test writes byte by byte from what the format code checks.
/// </summary>
public sealed class ParserTests : IDisposable
{
    private static readonly DateTime Start = new(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private readonly DirectoryInfo _Dir = Directory.CreateTempSubdirectory("parsers");

    private ServiceProvider? _Services;

    private ServiceProvider Services => _Services ??= new ServiceCollection().AddLogging().AddInputLib().BuildServiceProvider();

    public void Dispose()
    {
        _Services?.Dispose();
        _Formats.ForEach(f => f.Delete());
        _Dir.Delete(true);
    }

    public static TheoryData<string, string, CalreroParsedSegmentType, int> Formats => new()
    {
        { "qbx", "QBX", CalreroParsedSegmentType.Video, 2 },
        { "g64", "G64", CalreroParsedSegmentType.Audio, 3 },
        { "airship", "Airship", CalreroParsedSegmentType.Audio, 2 },
        { "baab", "Baab", CalreroParsedSegmentType.Video, 2 },
        { "ocularis", "Ocularis", CalreroParsedSegmentType.Video, 10 },
        { "vicon", "Vicon", CalreroParsedSegmentType.Video, 2 },
        { "clickit", "ClickIt", CalreroParsedSegmentType.Video, 2 },
        { "omc", "OMC", CalreroParsedSegmentType.Video, 2 },
        { "avr", "AVR", CalreroParsedSegmentType.Video, 2 },
        { "synetics", "Synetics", CalreroParsedSegmentType.Video, 2 },
        { "evf", "EVF", CalreroParsedSegmentType.Video, 1 },
    };

    [Theory]
    [MemberData(nameof(Formats))]
    public async Task Detects_and_parses_each_format(string format, string name, CalreroParsedSegmentType type, int frames)
    {
        var node = await Node(Write(format));

        Assert.Equal(CalreroParseResult.ParseResultStatus.Success, Parser.Detect(node));
        Assert.Equal(name, Services.GetRequiredService<IFormatDetector>().DetectFormat(node)!.Name);
        var segment = Assert.Single(await Parser.ParseSegments(node, _Dir.CreateSubdirectory("out"), null, default));
        Assert.Equal(type, segment.SegmentType);
        Assert.Equal(frames, segment.Frames.Count);
        Assert.True(new FileInfo(segment.FileLocation).Length > 0);
    }

    [Fact]
    public async Task Unknown_file_is_not_detected()
    {
        var path = Path.Combine(_Dir.FullName, "unknown.bin");
        File.WriteAllBytes(path, Enumerable.Range(0, 4096).Select(i => (byte)(i * 7 + 3)).ToArray());

        Assert.Equal(CalreroParseResult.ParseResultStatus.NotDetected, Parser.Detect(await Node(path)));
    }

    [Fact]
    public async Task Cryptovision_folder_with_a_video_named_without_an_underscore_is_grouped()
    {
        // Videos carry "EVideoDataBlock" at 22 and "VideoDataBlock.MetadataChunk" at 347; the incident
        // number follows the underscore, so "export.nve" has none.
        byte[] video = new byte[400];
        "EVideoDataBlock"u8.CopyTo(video.AsSpan(22));
        "VideoDataBlock.MetadataChunk"u8.CopyTo(video.AsSpan(347));
        var dir = _Dir.CreateSubdirectory("cryptovision").FullName;
        var withIncident = Save(dir, "cam_17.nve", video);
        Save(dir, "export.nve", video);

        var items = (await Services.GetRequiredService<IFileAggregator>().AggregateFiles([dir], default)).Items;

        var folder = Assert.IsType<AggregateItem>(Assert.Single(items, i => i.Name == dir));
        Assert.Equal(AggregateMediaType.Cryptovision, folder.Type);
        Assert.Equal([withIncident], folder.Files.Select(f => f.Path));
    }

    [Fact]
    public async Task Qbx_frames_become_an_annex_b_stream()
    {
        var segment = Assert.Single(await Parser.ParseSegments(await Node(Write("qbx")), _Dir.CreateSubdirectory("out"), null, default));

        // Each length-prefixed NAL unit gets a 00 00 01 start code; frames point at their first NAL.
        Assert.Equal([.. Sc, 0x67, 1, .. Sc, 0x68, 2, .. Sc, 0x65, 3, 3, .. Sc, 0x41, 4], File.ReadAllBytes(segment.FileLocation));
        Assert.Equal([10L, 16L], segment.Frames.Select(f => f.BytePosition));
    }

    [Fact]
    public async Task G64_audio_frames_keep_their_times_and_channel()
    {
        var segment = Assert.Single(await Parser.ParseSegments(await Node(Write("g64")), _Dir.CreateSubdirectory("out"), null, default));

        Assert.Equal("Cam 1", segment.ChannelName);
        Assert.Equal([Start, Start.AddSeconds(1), Start.AddSeconds(2)], segment.Frames.Select(f => f.Timestamp!.Value));
        // The 4-byte trailer of each frame is dropped: three 160-byte payloads after the WAV header.
        Assert.EndsWith(string.Concat(Enumerable.Repeat("10", 160)) + string.Concat(Enumerable.Repeat("11", 160)) + string.Concat(Enumerable.Repeat("12", 160)),
            Convert.ToHexString(File.ReadAllBytes(segment.FileLocation)));
    }

    [Fact]
    public async Task G64_final_block_size_past_the_start_falls_back_to_the_frame_search()
    {
        var path = Write("g64");
        using (var file = File.OpenWrite(path))
        {
            file.Seek(-4, SeekOrigin.End);
            file.Write(Le32(100_000));
        }

        var segment = Assert.Single(await Parser.ParseSegments(await Node(path), _Dir.CreateSubdirectory("out"), null, default));

        Assert.Equal(3, segment.Frames.Count);
    }

    [Fact]
    public async Task Media_file_is_grouped_with_every_chunk_of_its_folder()
    {
        var dir = _Dir.CreateSubdirectory("media").FullName;
        Save(dir, "a.media", [1]);
        Save(dir, "b.media", [2]);
        Save(dir, "x.info", "{\n\t\"version\":"u8.ToArray());

        var node = await Node(Save(dir, "x.bin", [3]));

        Assert.Equal(["a.media", "b.media", "x.bin"], node.AggregateInfo.RelatedFiles.Select(f => Path.GetFileName(f.Path)));
    }

    [Fact]
    public void Aac_header_of_eight_channels_goes_back_to_its_bytes()
    {
        // ADTS: AAC LC, 48 kHz, channel configuration 7 (eight channels), 100 bytes of payload.
        byte[] adts = [0xFF, 0xF1, 0x4D, 0xC0, 0x0D, 0x7F, 0xFC];

        Assert.True(INPUT.Lib.Utilities.AacHeader.TryParse(adts, out var header));
        Assert.Equal((8, 100L), (header!.Value.ChannelCount, header.Value.Length));
        Assert.Equal(adts, (byte[])header.Value);
    }

    [Theory]
    [InlineData("g64", "G64")]
    [InlineData("dcr", "DCR")]
    public async Task Merging_reaches_the_hidden_container_names(string format, string name)
    {
        // PtsInjectionService picks OutputFormat.Mp4/Avi/Matroska and DCR muxes to OutputFormat.Avi:
        // those container names are hidden strings, which are not part of the source.
        var node = await Node(Write(format));
        Assert.Equal(name, Services.GetRequiredService<IFormatDetector>().DetectFormat(node)!.Name);
        var e = await Assert.ThrowsAnyAsync<Exception>(async () => await Parser.Parse(node));
        Assert.IsType<NotSupportedException>(e.GetBaseException());
    }

    [Fact]
    public async Task User_format_from_the_formats_folder_carves_its_frames()
    {
        // Frames start at 00 00 00 01 65 and are 9 bytes long; the rule set comes from a user .aceformat.
        SaveFormat("parsertest_user", "5553524654", "0000000165", 9);
        byte[] frame = [0, 0, 0, 1, 0x65, 1, 2, 3, 4];
        var path = Save(_Dir.FullName, "user.bin", [.. "USRFT"u8, .. frame, .. frame, .. frame]);

        var segment = Assert.Single(await Parser.ParseSegments(await Node(path), _Dir.CreateSubdirectory("out")));

        Assert.Equal([5L, 14L, 23L], segment.Frames.Select(f => f.OriginalOffset!.Value));
        Assert.Equal([.. frame, .. frame, .. frame], File.ReadAllBytes(segment.FileLocation!));
    }

    [Fact]
    public void Unreadable_user_format_is_skipped_by_a_manager_without_a_logger()
    {
        var file = new FileInfo(Path.Combine(PathManager.FormatBuilderDirectoryPath, "parsertest_unreadable.aceformat"));
        file.Directory!.Create();
        File.WriteAllText(file.FullName, "not an encrypted format");
        _Formats.Add(file);
        using var manager = new INPUT.Lib.CalreroParser.Parsers.FormatBuilder.FileFormatManager(_ => null!, null);

        Assert.Null(manager.GetNamedFormat("parsertest_unreadable"));
    }

    [Fact]
    public async Task Epoch_2000_dates_count_seconds_from_2000()
    {
        // The frame holds big-endian seconds since 2000-01-01: 2024-03-01, past the leap day.
        var date = new DateTime(2024, 3, 1, 0, 0, 0, DateTimeKind.Utc);
        SaveFormat("parsertest_epoch2000", "4550", "0000000165", 9, "DATE(EPOCHBE2000, [FrameIndicator] + 5, 4)");
        var path = Save(_Dir.FullName, "epoch.bin", [.. "EP"u8, 0, 0, 0, 1, 0x65, .. Be32((uint)(date - new DateTime(2000, 1, 1)).TotalSeconds)]);

        var segment = Assert.Single(await Parser.ParseSegments(await Node(path), _Dir.CreateSubdirectory("out")));

        Assert.Equal(date, Assert.Single(segment.Frames).Timestamp);
    }

    [Fact]
    public async Task Legacy_dat_file_is_offered_for_transcoding()
    {
        SaveFormat("dat_m4data0202", "4D3444415441", "000001B6", 8);
        var path = Save(_Dir.FullName, "legacy.dat", [.. "M4DATA"u8, 0, 0, 1, 0xB6, 1, 2, 3, 4]);

        var format = Services.GetRequiredService<ITranscoder>().Detect(await Node(path), out var info);

        Assert.Equal("DAT", format!.Name);
        Assert.NotEqual(DvrFileInfo.Unknown, info);
    }

    [Fact]
    public async Task Bodycam_mp4_gps_is_read_into_the_gps_index()
    {
        var path = Path.Combine(_Dir.FullName, "bodycam.mp4");
        Exec.Ffmpeg($"-v error -y -f lavfi -i testsrc=duration=1:size=64x48:rate=5 -c:v mpeg4 \"{path}\"");
        using (var file = File.Open(path, FileMode.Append))
        {
            file.Write(Box("uuid", [.. Guid.Parse("41786F6E-4174-6F6D-A2EF-EC7915247061").ToByteArray(),
                .. Box("slte", [1, .. Cobs(new BeaconEntry { SystemEpochTimestampMs = 1_704_067_210_000, PtsMilliseconds = 10_000 })]),
                .. Box("locd", [1, .. Cobs(new GpsEntry { PointMilliseconds = 10_500, Latitude = 51.5f, Longitude = -0.25f }),
                    .. Cobs(new GpsEntry { PointMilliseconds = 11_000, Latitude = 51.6f, Longitude = -0.5f })])]));
        }

        var result = await Parser.Parse(await Node(path));

        Assert.Equal("Norderio mp4", result.DetectedFormat);
        Assert.Equal(CalreroParsedSegmentType.Video, Assert.Single(result.ParsedSegments).SegmentType);
        var start = new CalreroParseResultGpsIndex(result, []).GetStartLocation()!;
        Assert.Equal((51.5, -0.25, Start.AddMilliseconds(10_500)), (start.Latitude, start.Longitude, start.TimeStamp));
        Assert.Equal(2, Assert.Single(result.ParsedGpsSegments).GpsFrames.Count);
    }

    /// <summary>Writes an encrypted .aceformat into the user formats folder, as the format builder saves it.</summary>
    private void SaveFormat(string name, string signature, string frameIndicator, int frameLength, string? dateTime = null)
    {
        var json = JsonConvert.SerializeObject(new
        {
            FormatIdentifiers = new[] { new { IdentifierPosition = "0", ByteSequence = signature, Date = Start } },
            Rules = new[] { new { _FrameIndicatorRule = frameIndicator, _FrameIfThenRule = "TRUE", _FrameTypeRule = "I", _FrameLengthRule = $"{frameLength}", _VideoEndRule = $"[FrameIndicator] + {frameLength}", _DateTimeRule = dateTime } },
        });
        var file = new FileInfo(Path.Combine(PathManager.FormatBuilderDirectoryPath, name + ".aceformat"));
        file.Directory!.Create();
        File.WriteAllText(file.FullName, EncryptHelper.Encrypt(json));
        _Formats.Add(file);
    }

    private readonly List<FileInfo> _Formats = [];

    private ICalreroParser Parser => Services.GetRequiredService<ICalreroParser>();

    private static readonly byte[] Sc = [0, 0, 1];

    /// <summary>Groups the path as the file list does, then makes the input node the app would.</summary>
    private async Task<FileInputNodeData> Node(string path)
    {
        var item = Assert.Single((await Services.GetRequiredService<IFileAggregator>().AggregateFiles([path], default)).Items);
        var (source, aggregate) = item is AggregateItem a ? (a.Source.FullName, new AggregateMediaInfo(a.Type, a.Files)) : (path, AggregateMediaInfo.Default);
        return new FileInputNodeData(new object(), Path.GetFileName(source), ForceInputCodec.Auto, null, NodeDataTypes.SameAsSource,
            new Metadata(), source, source, InputNodeState.None, 1, string.Empty) { AggregateInfo = aggregate };
    }

    /// <summary>Writes one input of the given format family and returns the path to add.</summary>
    private string Write(string format)
    {
        var dir = _Dir.CreateSubdirectory(format).FullName;
        switch (format)
        {
            case "qbx":
            {
                // [size][qbox][16-byte header: +4 stream type 2 = video, +6 channel, +10 payload type, +12 pts]
                // then length-prefixed NAL units; payload 3 is SPS/PPS, 6 a frame.
                byte[] Qbox(ushort payloadType, uint pts, params byte[][] nals)
                {
                    byte[] box = [.. new byte[24], .. nals.SelectMany(n => (byte[])[.. Be32((uint)n.Length), .. n])];
                    Be32((uint)box.Length).CopyTo(box, 0);
                    "qbox"u8.CopyTo(box.AsSpan(4));
                    BinaryPrimitives.WriteUInt16BigEndian(box.AsSpan(12), 2);
                    BinaryPrimitives.WriteUInt16BigEndian(box.AsSpan(18), payloadType);
                    BinaryPrimitives.WriteUInt32BigEndian(box.AsSpan(20), pts);
                    return box;
                }

                return Save(dir, "cam.qbx", [.. Qbox(3, 0, [0x67, 1], [0x68, 2]), .. Qbox(6, 0, [0x65, 3, 3]), .. Qbox(6, 3000, [0x41, 4])]);
            }
            case "g64":
            {
                // Header: "Genetec Omnicast", a FILETIME at 0x1E and the UTF-16 channel name 76 bytes later;
                // "00 00 01 FF FF FF FF" opens the frames. Each frame: FILETIME, type, length, content
                // type 0x80 (mu-law), 8 more header bytes, payload, and the distance back to its header.
                using var ms = new MemoryStream();
                using var w = new BinaryWriter(ms, Encoding.Unicode);
                w.Write("Genetec Omnicast"u8);
                ms.Position = 0x1E;
                w.Write(Start.ToFileTimeUtc());
                ms.Position = 0x1E + 8 + 68;
                w.Write(5);
                w.Write("Cam 1".ToCharArray());
                ms.Position = 200;
                w.Write([0, 0, 1, 0xFF, 0xFF, 0xFF, 0xFF]);
                for (var i = 0; i < 3; i++)
                {
                    w.Write(Start.AddSeconds(i).ToFileTimeUtc());
                    w.Write((byte)0);
                    w.Write(160u + 4 + 8);
                    w.Write(0x80u);
                    w.Write(new byte[8]);
                    w.Write(Enumerable.Repeat((byte)(0x10 + i), 160).ToArray());
                    w.Write(25u + 160);
                }

                return Save(dir, "cam.g64", ms.ToArray());
            }
            case "airship":
            {
                // cam.idx: one 638-byte block (frame count @4, offset @34), then an 18-byte record per
                // frame (encoding 17 = G.711 mu-law, type 3 = audio, size, OLE time, offset in cam.mpg),
                // then the 74-byte file record ending with the recorder signature.
                byte[] block = new byte[638];
                BinaryPrimitives.WriteUInt16LittleEndian(block.AsSpan(4), 2);
                byte[] Frame(int i)
                {
                    byte[] f = [17, 3, .. Le32(80), .. BitConverter.GetBytes(Start.AddSeconds(i).ToOADate()), .. Le32((uint)(i * 80))];
                    return f;
                }

                byte[] tail = new byte[74];
                BitConverter.GetBytes(Start.ToOADate()).CopyTo(tail, 0);
                BitConverter.GetBytes(Start.AddSeconds(1).ToOADate()).CopyTo(tail, 8);
                Le32(2).CopyTo(tail, 17);
                Le32(1).CopyTo(tail, 21);
                "DIGITALVIDEORECORDERRECORDINGIND"u8.CopyTo(tail.AsSpan(42));
                Save(dir, "cam.mpg", Enumerable.Repeat((byte)0x7F, 160).ToArray());
                return Save(dir, "cam.idx", [.. block, .. Frame(0), .. Frame(1), .. tail]);
            }
            case "baab":
            {
                // cam.index: BA AB BA AB, entries from byte 40 (duration, length, offset, unix time,
                // milliseconds); a chunk whose data starts 00 00 00 01 is video.
                byte[] Entry(uint length, uint offset, int second) => [.. Le32(40), .. Le32(length), .. Le32(offset), .. Le32((uint)(1_704_067_200 + second)), .. Le32(0)];
                Save(dir, "cam.h264", [0, 0, 0, 1, 0x67, 1, 2, 3, 0, 0, 0, 1, 0x65, 4, 5, 6]);
                return Save(dir, "cam.index", [0xBA, 0xAB, 0xBA, 0xAB, .. new byte[36], .. Entry(8, 0, 0), .. Entry(8, 8, 1)]);
            }
            case "ocularis":
            {
                // cam.idx: "Oculari5", the channel name at 2057, chunk records from 20800 (start and end in
                // unix ms, 12 bytes, the chunk's offset in cam.bin, 4 bytes); cam.bin is an MPEG-4 stream.
                Exec.Ffmpeg($"-v error -y -f lavfi -i testsrc=duration=2:size=64x48:rate=5 -c:v mpeg4 -f m4v \"{Path.Combine(dir, "cam.bin")}\"");
                byte[] idx = new byte[20800 + 36];
                "Oculari5"u8.CopyTo(idx);
                "Cam 2"u8.CopyTo(idx.AsSpan(2057));
                BitConverter.GetBytes(new DateTimeOffset(Start).ToUnixTimeMilliseconds()).CopyTo(idx, 20800);
                BitConverter.GetBytes(new DateTimeOffset(Start).ToUnixTimeMilliseconds() + 1000).CopyTo(idx, 20808);
                return Save(dir, "cam.idx", idx);
            }
            case "vicon":
            {
                // video/cam.0 (C8 01 00 00, channel number at 8, 00 00 7C 00 00 00 at 26), cam.1 (124-byte
                // records: FILETIME @12, length @64, offset @72) and cam.2 (frames of length-prefixed NALs).
                dir = Directory.CreateDirectory(Path.Combine(dir, "video")).FullName;
                byte[] meta = new byte[40];
                new byte[] { 0xC8, 1, 0, 0 }.CopyTo(meta, 0);
                Be32(3).CopyTo(meta, 8);
                new byte[] { 0, 0, 0x7C, 0, 0, 0 }.CopyTo(meta, 26);
                byte[] Record(int i)
                {
                    var r = new byte[124];
                    BitConverter.GetBytes(Start.AddSeconds(i).ToFileTimeUtc()).CopyTo(r, 12);
                    Le32(7).CopyTo(r, 64);
                    Le32((uint)(7 * i)).CopyTo(r, 72);
                    return r;
                }

                Save(dir, "cam.1", [.. Record(0), .. Record(1)]);
                Save(dir, "cam.2", [.. Le32(7), 0x65, 1, 2, .. Le32(7), 0x41, 3, 4]);
                return Save(dir, "cam.0", meta);
            }
            case "clickit":
            {
                // x_1_0_y.m4v (00 00 00 01 67 with 16 zero bytes at 35) and x_1_0_y.ctf (index signature, then
                // an 8-byte FILETIME every 27 bytes from 25); frames are carved by the clickit_m4v format.
                SaveFormat("clickit_m4v", "0000000167", "0000000165", 9);
                byte[] frame = [0, 0, 0, 1, 0x65, 1, 2, 3, 4];
                Save(dir, "x_1_0_y.m4v", [0, 0, 0, 1, 0x67, .. new byte[60], .. frame, .. frame]);
                byte[] ctf = [0x00, 0xC5, 0x12, 0x46, 0x51, 0x2E, 0xD1, 0x46, 0xA1, 0x1B, 0xCF, 0x77, 0x3B, 0x34, 0xCF, 0x5A, 0x05, 0x1B, .. new byte[7],
                    .. BitConverter.GetBytes(Start.ToFileTimeUtc()), .. new byte[19], .. BitConverter.GetBytes(Start.AddSeconds(1).ToFileTimeUtc()), .. new byte[19]];
                return Save(dir, "x_1_0_y.ctf", ctf);
            }
            case "omc":
            {
                // cameras.json names the camera; videostore/<id>/default/media/<8 hex>/*.omc ("chnk" at 0,
                // "smpl" at 109) holds the frames the omc_smpl format carves; default/index/*.omi rows
                // map a frame's offset (BE32 at 12) to a time (BE64 microseconds at 0).
                SaveFormat("omc_smpl", "63686E6B", "0000000165", 9);
                File.WriteAllText(Path.Combine(dir, "cameras.json"), """{"content":[{"id":"cam1","name":"Front door"}]}""");
                var store = Path.Combine(dir, "videostore", "cam1", "default");
                byte[] frame = [0, 0, 0, 1, 0x65, 1, 2, 3, 4];
                byte[] omc = [.. "chnk"u8, .. new byte[105], .. "smpl"u8, .. frame, .. frame];
                Save(Directory.CreateDirectory(Path.Combine(store, "media", "0000abcd")).FullName, "seg.omc", omc);
                byte[] Row(int offset, int second)
                {
                    var row = new byte[32];
                    BinaryPrimitives.WriteInt64BigEndian(row, (new DateTimeOffset(Start).ToUnixTimeMilliseconds() + second * 1000) * 1000);
                    BinaryPrimitives.WriteInt32BigEndian(row.AsSpan(12), offset);
                    return row;
                }

                Save(Directory.CreateDirectory(Path.Combine(store, "index")).FullName, "seg.omi", [.. new byte[16], .. Row(113, 0), .. Row(122, 1), .. new byte[16]]);
                return dir;
            }
            case "avr":
            {
                // "hFfE" at 0 and "fVfE" 512 bytes before the end; frames are carved by the avr_hffe format.
                SaveFormat("avr_hffe", "68466645", "0000000165", 9);
                byte[] frame = [0, 0, 0, 1, 0x65, 1, 2, 3, 4];
                return Save(dir, "cam.avr", [.. "hFfE"u8, .. frame, .. frame, .. "fVfE"u8, .. new byte[508]]);
            }
            case "synetics":
            {
                // cam_1.synav: "SYN-AV-2", frame list bounds at 12; 26-byte entries (offset, length, order,
                // packed date); after the list 8 bytes then the BE-length-prefixed SPS and PPS; each frame is
                // 4 bytes then BE-length-prefixed NAL units.
                byte[] Entry(int offset, int second) => [.. Le32((uint)offset), .. Le32(11), 0, 0, (byte)second, 0,
                    .. BitConverter.GetBytes(1UL | 1UL << 5 | 2024UL << 9 | (ulong)second << 32), .. new byte[6]];
                byte[] head = [.. "SYN-AV-2"u8, 0, 0, 0, 0, .. Le32(1), .. Le32(40), .. Le32(92), .. new byte[16], .. Entry(112, 0), .. Entry(123, 1),
                    .. new byte[8], .. Be32(2), 0x67, 1, .. Be32(2), 0x68, 2];
                return Save(dir, "cam_1.synav", [.. head, 0, 0, 0, 0, .. Be32(3), 0x65, 3, 3, 0, 0, 0, 0, .. Be32(3), 0x41, 4, 4]);
            }
            case "dcr":
            {
                // "HGCRLCRS", then chunks (12 bytes, payload, 8 bytes): wfmt (a WAVEFORMAT), rinf (recording
                // XML) and an empty data chunk; their directory (name, id, position, length) is found
                // through the trailing "head" record.
                byte[] Chunk(byte[] payload) => [.. new byte[12], .. payload, .. new byte[8]];
                byte[] wfmt = Chunk([1, 0, 1, 0, .. Le32(8000), .. Le32(16000), 2, 0, 16, 0]);
                byte[] rinf = Chunk(Encoding.ASCII.GetBytes("""<Root><LISTSESS><RECSESS><LISTCHA><RECCHA NUMBCH="1" SYNCH="1" TYPEDV="1"/></LISTCHA></RECSESS></LISTSESS></Root>"""));
                byte[] Entry(string chunk, int position, int length) => [.. Encoding.ASCII.GetBytes(chunk), .. Le32(0), .. BitConverter.GetBytes((long)position), .. BitConverter.GetBytes((long)length)];
                int data = 8 + wfmt.Length + rinf.Length;
                return Save(dir, "cam.dcr", [.. "HGCRLCRS"u8, .. wfmt, .. rinf, .. Entry("wfmt", 8, wfmt.Length), .. Entry("rinf", 8 + wfmt.Length, rinf.Length),
                    .. Entry("data", data, 0), .. "head"u8, .. BitConverter.GetBytes((long)data), .. new byte[8]]);
            }
            case "evf":
            {
                // Index offset at 0, "<ExportVideoFile>" at 8, "<Version>1.0" at 0x1C, the closing tag, then
                // the first I-frame (00 00 01 65) up to the slice end 02 00 00 00 that opens the I-frame
                // header (two length-prefixed parameter slices); the index holds one 8-byte time.
                byte[] file = new byte[316];
                Le32(300).CopyTo(file, 0);
                "<ExportVideoFile>\r\n\t<Version>1.0</Version></ExportVideoFile>"u8.CopyTo(file.AsSpan(8));
                byte[] frame = [0, 0, 1, 0x65, .. Enumerable.Repeat((byte)0x11, 12)];
                frame.CopyTo(file, 72);
                byte[] header = [2, 0, 0, 0, 0, 0, 0, 0, .. Le32(2), 0, 0, 0, 0, 0x67, 1, .. new byte[8], .. Le32(2), 0, 0, 0, 0, 0x68, 2];
                header.CopyTo(file, 88);
                Le32((uint)new DateTimeOffset(Start).ToUnixTimeSeconds()).CopyTo(file, 308);
                return Save(dir, "cam.evf", file);
            }
            default:
                throw new ArgumentOutOfRangeException(nameof(format));
        }
    }

    private static string Save(string dir, string name, byte[] bytes)
    {
        var path = Path.Combine(dir, name);
        File.WriteAllBytes(path, bytes);
        return path;
    }

    private static byte[] Be32(uint value) => [(byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value];

    private static byte[] Le32(uint value) => BitConverter.GetBytes(value);

    private static byte[] Box(string type, byte[] content) => [.. Be32((uint)content.Length + 8), .. Encoding.ASCII.GetBytes(type), .. content];

    /// <summary>A protobuf message, COBS-encoded and ended with a zero byte.</summary>
    private static byte[] Cobs<T>(T message)
    {
        using var ms = new MemoryStream();
        ProtoBuf.Serializer.Serialize(ms, message);
        var output = new List<byte> { 0 };
        var code = 0;
        foreach (var b in ms.ToArray())
        {
            if (b == 0)
            {
                output[code] = (byte)(output.Count - code);
                code = output.Count;
                output.Add(0);
            }
            else
            {
                output.Add(b);
            }
        }

        output[code] = (byte)(output.Count - code);
        output.Add(0);
        return [.. output];
    }
}
