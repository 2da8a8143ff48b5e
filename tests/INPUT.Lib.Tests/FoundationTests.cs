/*
 * Integration tests that run the library's services, resolved from the dependency container,
 * against one generated Matroska clip and small files written beside it. FoundationClip is an
 * xUnit class fixture, so the clip, its temporary folder and the service provider are made once,
 * shared by every test in FoundationTests, and disposed after the last one. Tests that add files
 * write them into that same folder under names that differ from test to test. Several tests first
 * load a node through IFileLoader so that the probed stream info is on the node before later
 * services read it.
 */
using System.IO.Compression;
using INPUT.Lib;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using INPUT.Lib.Services.Ffmpeg;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.DependencyInjection;
using Norderio.Ffmpeg.Sources;

namespace INPUT.Lib.Tests;

/// <summary>
/// One clip for all tests: 2 s of testsrc (mpeg4, 10 fps, a key frame every 5 frames) and a sine
/// (aac) in Matroska, tagged with a start time and a title per stream.
/// </summary>
public sealed class FoundationClip : IDisposable
{
    /// <summary>
    /// Created when the fixture is constructed; Dispose deletes it recursively, removing every file
    /// the tests wrote into it.
    /// </summary>
    public DirectoryInfo Directory { get; } = System.IO.Directory.CreateTempSubdirectory("found");
    public FileInfo File { get; }
    /// <summary>
    /// Built once from AddInputLib; Get uses GetRequiredService, so an unregistered service throws
    /// instead of returning null.
    /// </summary>
    public ServiceProvider Provider { get; } = new ServiceCollection().AddInputLib().BuildServiceProvider();

    public FoundationClip()
    {
        File = new FileInfo(Path.Combine(Directory.FullName, "clip.mkv"));
        // Ten frames a second for two seconds gives the 20 video frames the index test counts, and
        // the creation_time and per-stream title tags are what the file metadata test reads back.
        Exec.Ffmpeg("-v error -f lavfi -i testsrc=size=160x120:rate=10:duration=2 -f lavfi -i sine=duration=2 " +
            "-c:v mpeg4 -g 5 -c:a aac -metadata creation_time=2024-05-06T07:08:09Z " +
            $"-metadata:s:v:0 title=Cam1 -metadata:s:a:0 title=Mic1 \"{File.FullName}\"");
    }

    /// <summary>
    /// Wraps a file in an input node with default aggregate info, using the full path as both file
    /// path and input path; the first argument is a fresh object on each call.
    /// </summary>
    public FileInputNodeData Node(FileInfo file) => new(new object(), file.Name, ForceInputCodec.Auto, filePath: file.FullName, inputPath: file.FullName) { AggregateInfo = AggregateMediaInfo.Default };

    public T Get<T>() where T : notnull => Provider.GetRequiredService<T>();

    public void Dispose()
    {
        Provider.Dispose();
        Directory.Delete(true);
    }
}

public class FoundationTests(FoundationClip clip) : IClassFixture<FoundationClip>
{
    [Fact]
    public async Task DroppedFilesAndFoldersAreGroupedIntoEvidenceItems()
    {
        var folder = clip.Directory.CreateSubdirectory("evidence");
        await File.WriteAllTextAsync(Path.Combine(folder.FullName, "cam.idx"), "index DIGITALVIDEORECORDERRECORDINGIND");
        await File.WriteAllBytesAsync(Path.Combine(folder.FullName, "cam.mpg"), new byte[16]);
        folder.CreateSubdirectory("empty");

        // Three inputs: the evidence folder, the clip, and a path that does not exist. Two items
        // are expected, so the missing path and the empty subfolder add none of their own, and the
        // folder becomes one aggregate found through the signature text in cam.idx.
        var result = await clip.Get<IFileAggregator>().AggregateFiles([folder.FullName, clip.File.FullName, Path.Combine(folder.FullName, "missing.avi")], CancellationToken.None);

        Assert.Equal(2, result.Items.Count);
        var airship = Assert.IsType<AggregateItem>(result.Items[0]);
        Assert.Equal(AggregateMediaType.Airship, airship.Type);
        Assert.Contains(airship.Files, f => f.Path.EndsWith("cam.mpg"));
        Assert.Equal("clip.mkv", Assert.IsType<FileItem>(result.Items[1]).Name);
    }

    [Fact]
    public async Task AnEmptyFolderIsOneItemWithNoChildren()
    {
        var empty = clip.Directory.CreateSubdirectory("nothing");

        var result = await clip.Get<IFileAggregator>().AggregateFiles([empty.FullName], CancellationToken.None);

        // Assert.Empty fails on null, so an empty folder must give one DirectoryItem with an
        // empty, non-null child list.
        Assert.Empty(Assert.IsType<DirectoryItem>(Assert.Single(result.Items)).Children);
    }

    [Fact]
    public void AZipIsDetectedAndAMediaFileIsNot()
    {
        var zip = new FileInfo(Path.Combine(clip.Directory.FullName, "export.zip"));
        using (var archive = ZipFile.Open(zip.FullName, ZipArchiveMode.Create))
        {
            archive.CreateEntryFromFile(clip.File.FullName, "clip.mkv");
        }

        var detector = clip.Get<IZipDetector>();
        // The archive that holds the clip is detected as a zip, while the clip on its own is not.
        Assert.True(detector.IsZipFile(zip));
        Assert.False(detector.IsZipFile(clip.File));
    }

    [Fact]
    public async Task LoadingAFileFillsItsNodeWithTheProbedStreams()
    {
        var node = clip.Node(clip.File);

        await clip.Get<IFileLoader>().LoadNodeData([node]);

        Assert.Equal(MetadataLoadStatus.Success, node.MetadataLoadStatus);
        // Streams come back in input order: testsrc video first, sine audio second.
        Assert.Equal(["mpeg4", "aac"], node.FileInfo!.Metadata.Streams.Select(s => s.CodecName));
    }

    [Fact]
    public async Task AnEmptyOrAMissingFileIsMarkedFailed()
    {
        var empty = new FileInfo(Path.Combine(clip.Directory.FullName, "empty.mp4"));
        // A zero-byte file, then a path never created; each node is loaded and checked on its own.
        File.WriteAllBytes(empty.FullName, []);

        foreach (var node in new[] { clip.Node(empty), clip.Node(new FileInfo(Path.Combine(clip.Directory.FullName, "gone.mp4"))) })
        {
            await clip.Get<IFileLoader>().LoadNodeData([node]);
            Assert.Equal(MetadataLoadStatus.Fail, node.MetadataLoadStatus);
        }
    }

    [Fact]
    public async Task TheIndexHoldsEveryFrameAndTheStepperWalksThem()
    {
        var node = clip.Node(clip.File);
        await clip.Get<IFileLoader>().LoadNodeData([node]);

        // GetFileInfo gets the node after loading, so its probed streams are already in place.
        var info = await clip.Get<IIndexService>().GetFileInfo(node, new Progress<ProcessingProgress>(), CancellationToken.None);
        await info.Index.LoadFramesAsync(CancellationToken.None);
        // Frames must be loaded before counting; 10 fps for 2 s gives 20 frames on stream 0.
        Assert.Equal(20, info.Index.GetFrameCount(0));

        var stepper = clip.Get<IFrameStepper>();
        // Initialize is called before GetFrame and StepAsync use the stepper.
        stepper.Initialize(info);
        var first = (await info.Index.GetFirstFrame(0))!;
        using var shown = await stepper.GetFrame(info, first, CancellationToken.None);
        using var next = await stepper.StepAsync(first, FrameStep.Forward, CancellationToken.None);

        Assert.Equal((160, 120), (shown.PixelWidth, shown.PixelHeight));
        Assert.True(shown.IsKeyFrame);
        Assert.True(next.Pts > shown.Pts);
    }

    [Fact]
    public async Task BeforeTheIndexLoadsASeeksFramesGiveTheKeyFrameBeforeAPosition()
    {
        var index = new Indexing.Index(new NoFrames(), clip.Get<ITempFileManager>(), Microsoft.Extensions.Logging.Abstractions.NullLogger<Indexing.Index>.Instance);
        await index.AddTransientFrames([.. new[] { "I", "P", "P", "I", "P" }.Select((type, i) => new Indexing.Remote.IndexFrame { PacketPosition = 100 * (i + 1), Pts = i, FrameType = type })], 0, SeekMode.Bytes);

        // From 480 the previous key frame is the one at 400; from 350 the search passes the P
        // frames at 300 and 200 and lands on 100.
        Assert.Equal(400, (await index.GetPreviousKeyFrameByBytePosition(0, 480))!.BytePosition);
        Assert.Equal(100, (await index.GetPreviousKeyFrameByBytePosition(0, 350))!.BytePosition);
    }

    private sealed class NoFrames : IIndexFrameSource
    {
        /// <summary>
        /// No metadata and no frame sets, so the index holds only what AddTransientFrames adds.
        /// </summary>
        public IEnumerable<IndexMetadata> Metadata => [];
        public IAsyncEnumerable<IndexFrameSet> LoadFrames(CancellationToken token) => AsyncEnumerable.Empty<IndexFrameSet>();
    }

    [Fact]
    public void ReplacingAnIndexedItemKeepsTheOtherItemsWithItsKey()
    {
        var list = new IndexedList<(int Key, string Name)>();
        var key = list.AddIndex(x => x.Key);
        list.Add((1, "a"));
        list.Add((1, "b"));

        // Before this, (1,"a") is at 0 and (1,"b") at 1; after replacing index 0 with (2,"c"), key
        // 1 must still find "b" at 1 and key 2 finds "c" at 0.
        list[0] = (2, "c");

        Assert.Equal((1, 0), (list.IndexOfValue(1, key), list.IndexOfValue(2, key)));
    }

    [Fact]
    public void WalkingFromAnItemOfARepeatedKeyTakesEveryItemWithThatKey()
    {
        var list = new IndexedList<(int Key, string Name)>();
        var key = list.AddIndex(x => x.Key);
        list.AddRange([(1, "a"), (1, "b"), (1, "c"), (2, "d")]);

        // Ascending from (1,"a") runs through all three key-1 items and on to key 2; descending
        // from the same item yields the key-1 items last-added first.
        Assert.Equal(["a", "b", "c", "d"], list.OrderBy(key, (1, "a")).Select(x => x.Name));
        Assert.Equal(["c", "b", "a"], list.OrderByDescending(key, (1, "a")).Select(x => x.Name));
        Assert.Equal(1, list.IndexOfValue(1, key, 1));
    }

    [Fact]
    public void SettingAValueOverOneOfAnotherTypeReplacesIt()
    {
        var metadata = new Metadata();
        metadata.Set("Camera", "north gate");

        metadata.Set("Camera", 5);

        // The string stored first is replaced by the int, read back here as a boxed 5.
        Assert.Equal(5, metadata.Get<object>("Camera"));
    }

    [Fact]
    public async Task TimeAndPtsConvertBothWays()
    {
        var metadata = await clip.Get<IMetadataService>().GetMetadataAsync(new FileInputFormat(clip.File));
        var converter = clip.Get<IFrameTimeConverter>();
        var video = metadata.Streams[0];

        long pts = converter.GetPtsFromTimeSpan(video, TimeSpan.FromSeconds(1.5));

        // Converting 1.5 s to PTS and back must give exactly 1.5 s for the clip's video stream.
        Assert.Equal(TimeSpan.FromSeconds(1.5), converter.GetTimeSpanFromPts(video, pts));
        // A raw stream has no start PTS: times count from zero both ways.
        var raw = new Models.Stream { TimeBase = "1/90000", StartPts = long.MinValue };
        // At a 1/90000 time base, 0.5 s is 0.5 × 90000 = 45000 ticks, with no start offset added
        // either way.
        Assert.Equal(45_000, converter.GetPtsFromTimeSpan(raw, TimeSpan.FromSeconds(0.5)));
        Assert.Equal(TimeSpan.FromSeconds(0.5), converter.GetTimeSpanFromPts(raw, 45_000));
    }

    [Fact]
    public async Task TheProbeReadsTheStreamsAndHashesThem()
    {
        var service = clip.Get<IMetadataService>();

        var metadata = await service.GetMetadataAsync(new FileInputFormat(clip.File));
        string video = await service.GetStreamHash(clip.File.FullName, 0, ForceInputCodec.Auto, null!, CancellationToken.None);

        Assert.Equal((160, 120), (metadata.Streams[0].Width, metadata.Streams[0].Height));
        Assert.Equal(1, metadata.Streams[1].Channels);
        // The video stream hash is 32 lowercase hex digits; hashing it again gives the same value,
        // and the audio stream hashes in the same form.
        Assert.Matches("^[0-9a-f]{32}$", video);
        Assert.Equal(video, await service.GetStreamHash(clip.File.FullName, 0, ForceInputCodec.Auto, null!, CancellationToken.None));
        Assert.Matches("^[0-9a-f]{32}$", await service.GetStreamHash(clip.File.FullName, 1, ForceInputCodec.Auto, null!, CancellationToken.None));
    }

    [Fact]
    public async Task MetadataIsExportedAsJson()
    {
        var node = clip.Node(clip.File);
        await clip.Get<IFileLoader>().LoadNodeData([node]);
        string save = Path.Combine(clip.Directory.FullName, "meta.json");

        await clip.Get<IFfmpegMetadataExporter>().ExportMetadata(node, save, clip.File.FullName, CancellationToken.None);

        // The export lands beside the save path with the source file name added: meta.json for
        // clip.mkv becomes meta_clip.json.
        var json = Newtonsoft.Json.Linq.JObject.Parse(await File.ReadAllTextAsync(Path.Combine(clip.Directory.FullName, "meta_clip.json")));
        Assert.Equal(clip.File.FullName, (string?)json["Format"]!["FileName"]);
        Assert.Equal(2, json["Streams"]!.Count());
    }

    [Fact]
    public void TheFileDateAndChannelNamesComeFromTheContainer()
    {
        var service = clip.Get<IFileMetadataService>();
        var text = new FileInfo(Path.Combine(clip.Directory.FullName, "notes.txt"));
        File.WriteAllText(text.FullName, "no media here");

        var metadata = service.GetFileMetadata(clip.File);

        // The start time is the container's creation_time tag read as UTC; stream names are the
        // title tags in stream order.
        Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc), metadata.StartDateTime);
        Assert.Equal(["Cam1", "Mic1"], metadata.StreamNames);
        // A text file with no media and a path that does not exist both give null rather than
        // throwing.
        Assert.Null(service.GetFileMetadata(text));
        Assert.Null(service.GetFileMetadata(new FileInfo(Path.Combine(clip.Directory.FullName, "gone.mkv"))));
    }

    [Fact]
    public async Task TheWaveformImageNeedsTheHiddenImageFormatName()
    {
        var node = clip.Node(clip.File);
        await clip.Get<IFileLoader>().LoadNodeData([node]);
        // AudioImageService is built with ActivatorUtilities, taking its constructor arguments
        // from the provider.
        var service = ActivatorUtilities.CreateInstance<AudioImageService>(clip.Provider);

        // The request for stream 1, the audio, at 320 by 80 must throw; the NotSupportedException
        // may arrive wrapped, so GetBaseException unwraps it.
        var error = await Assert.ThrowsAnyAsync<Exception>(() =>
            service.GetAudioImageAsync(new ShowWavesPicRequest(node.FileInfo!, 1) { Size = new(320, 80) }));
        Assert.IsType<NotSupportedException>(error.GetBaseException());
    }
}
