/*
 * Runs the library's execution processors end to end against the ffmpeg and ffprobe programs on
 * PATH, then checks the files they write. ExecFixture is shared by the whole test class: it builds
 * the library's service provider once and renders two short synthetic clips. Each test gets its
 * own scope, a fresh folder for every Out call and a file naming context that is started and
 * disposed around it. Tests load inputs with Input, link nodes with Chain and execute through Run.
 * They then inspect results with Exec.Probe, zip and XML readers, or the calls recorded by the
 * Averager and Comparer classes.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.IO.Compression;
using System.Xml.Linq;
using INPUT.Lib;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Properties;
using INPUT.Lib.Settings;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Tests;

/// <summary>
/// Clips made once with the ffmpeg program on PATH, and the library as the app wires it.
/// </summary>
public sealed class ExecFixture : IDisposable
{
    /// <summary>
    /// Created when the fixture is built and deleted recursively in Dispose, so every clip and test
    /// output lives under one temporary tree.
    /// </summary>
    public DirectoryInfo Dir { get; } = Directory.CreateTempSubdirectory("execTests");
    public string ClipA { get; }
    public string ClipB { get; }
    /// <summary>
    /// The same instances are registered as singletons below, so tests can read what the library
    /// passed to them after a run.
    /// </summary>
    public Averager Averager { get; } = new();
    public Comparer Comparer { get; } = new();
    public ServiceProvider Root { get; }

    public ExecFixture()
    {
        // The app registers its own averager and comparer; these record the library's calls.
        Root = new ServiceCollection().AddInputLib().AddSingleton<IFrameAverager>(Averager).AddSingleton<IImageComparer>(Comparer).BuildServiceProvider();
        // At 25 frames per second, ClipA lasts 2 s (50 frames) and ClipB lasts 1 s (25 frames).
        // Later frame-count and duration assertions depend on these figures.
        ClipA = MakeClip("a.mp4", "testsrc", 2);
        ClipB = MakeClip("b.mp4", "testsrc2", 1);
    }

    private string MakeClip(string name, string source, int seconds)
    {
        var path = Path.Combine(Dir.FullName, name);
        // Pairs a lavfi test pattern at 320x240 and 25 fps with a sine tone of the same length,
        // encoded as mpeg4 video and AAC audio. -shortest cuts the file at the shorter stream, and
        // -y overwrites any existing file.
        Exec.Ffmpeg($"-y -f lavfi -i {source}=size=320x240:rate=25:duration={seconds} -f lavfi -i sine=duration={seconds} -c:v mpeg4 -c:a aac -shortest \"{path}\"");
        return path;
    }

    public void Dispose()
    {
        // Disposed before the directory is deleted, so singletons owned by the provider are
        // released first.
        Root.Dispose();
        Dir.Delete(true);
    }
}

/// <summary>
/// xUnit creates a new instance for every test method, so the scope in _Sp and the naming context
/// in _Naming belong to a single test.
/// </summary>
public class ExecTests(ExecFixture fx) : IClassFixture<ExecFixture>, IDisposable
{
    /// <summary>
    /// Resolving from a child scope gives each test its own scoped services, while the fixture's
    /// singletons are still shared.
    /// </summary>
    private readonly IServiceProvider _Sp = fx.Root.CreateScope().ServiceProvider;
    /// <summary>
    /// Each call makes a new GUID-named subfolder, so outputs of different calls and tests never
    /// collide. Out("") returns that empty folder itself.
    /// </summary>
    private string Out(string name) => Path.Combine(fx.Dir.CreateSubdirectory(Guid.NewGuid().ToString("N")).FullName, name);

    private async Task<FileInputNodeData> Input(string path)
    {
        // The node begins with an empty Metadata, and the loader fills it in.
        var node = new FileInputNodeData(new object(), Path.GetFileName(path), ForceInputCodec.Auto, null, NodeDataTypes.SameAsSource, new Metadata(),
            path, path, InputNodeState.None, 1, null);
        // The loader reads the file's metadata, such as its streams and durations, into the node.
        // Other tests rely on that data, for example Metadata.Streams.
        await _Sp.GetRequiredService<IFileLoader>().LoadNodeData([node]);
        return node;
    }

    private static ExecutionGraph Chain(params INodeData[] nodes)
    {
        // Connects each node to the next one in a straight line. For a→b→c the calls are
        // Connect(a,b) and then Connect(b,c); a single node gets no connections.
        var graph = new ExecutionGraph(nodes);
        for (var i = 1; i < nodes.Length; i++)
            graph.Connect(nodes[i - 1], nodes[i]);
        return graph;
    }

    /// <summary>
    /// Builds an ffmpeg output node that writes to path with the given container codec and,
    /// optionally, a video transcode. Every other flag stays fixed so that tests differ only in
    /// these three values.
    /// </summary>
    private static FfmpegOutputNodeData FfmpegOut(string path, OutputCodec codec, TranscodeVideo? video = null) =>
        new(new object(), video, path, Path.GetFileName(path), codec, null, PixelFormat.SameAsInput, null, null, null, null, true, false, null, false,
            false, false, false, false, false);

    private static Task<ExecutionResult> Run(ExecutionProcessor processor, IProgress<int>? progress = null) =>
        processor.Execute(new ExecutionSettings(FileConflictStrategy.Overwrite, true, CancellationToken.None), progress);

    // The app starts a naming context around each run, as ExecutionGraphService does.
    private readonly IDisposable _Naming = FileNamingContext.Start();

    /// <summary>
    /// Ends the naming context that was started when this test instance was created.
    /// </summary>
    public void Dispose() => _Naming.Dispose();

    [Fact]
    public async Task StandardExport_WritesAPlayableFile()
    {
        var output = Out("export.mp4");
        var node = new StandardOutputNodeData(new object(), output, false);
        var graph = Chain(await Input(fx.ClipA), node);
        var processor = new StandardExecutionProcessor([graph], node, _Sp.GetRequiredService<ITempFileManager>(), _Sp,
            _Sp.GetRequiredService<ILogger<StandardExecutionProcessor>>());

        var result = await Run(processor);

        // On failure, the assertion message joins the processor's error descriptions, which shows
        // why the run failed.
        Assert.True(result.IsSuccess, string.Join("; ", result.Errors.Select(x => x.Description)));
        var probe = Exec.Probe(output);
        // Order sorts the codec types alphabetically, so the check does not depend on the stream
        // order in the file.
        Assert.Equal(["audio", "video"], probe.Streams.Order());
        Assert.InRange(probe.Duration, 1.9, 2.1);
    }

    [Fact]
    public async Task StandardExport_OfPcmAudio_ReachesTheHiddenMp4Name()
    {
        var clip = Out("pcm.mkv");
        // Writes an mkv whose audio is raw 16-bit PCM instead of the fixture's AAC.
        Exec.Ffmpeg($"-f lavfi -i testsrc=duration=1 -f lavfi -i sine=duration=1 -c:v mpeg4 -c:a pcm_s16le \"{clip}\"");
        var node = new StandardOutputNodeData(new object(), Out("export.mp4"), false);
        var processor = new StandardExecutionProcessor([Chain(await Input(clip), node)], node, _Sp.GetRequiredService<ITempFileManager>(), _Sp,
            _Sp.GetRequiredService<ILogger<StandardExecutionProcessor>>());

        // Any exception type is accepted from Run. The check on the next line inspects the
        // innermost exception, so wrapping layers do not matter.
        var error = await Assert.ThrowsAnyAsync<Exception>(() => Run(processor));
        Assert.IsType<NotSupportedException>(error.GetBaseException());
    }

    [Fact]
    public async Task FfmpegOutput_StitchesTwoInputsAndCrops()
    {
        var output = Out("stitched.mp4");
        var a = await Input(fx.ClipA);
        var b = await Input(fx.ClipB);
        // Two copies of the same single-stream clip are concatenated into both video and audio.
        // Chain wires a→concat→crop→output, and b is added and connected to concat separately as
        // the second input.
        var concat = new ConcatenateNodeData(new object(), NodeDataTypes.Both, [a, b]);
        var crop = new CropNodeData(new object(), new FfmpegSize(160, 120), "0", "0", NodeDataTypes.Video);
        var node = FfmpegOut(output, OutputCodec.Mp4, TranscodeVideo.Mpeg2);
        var graph = Chain(a, concat, crop, node);
        graph.Add(b);
        graph.Connect(b, concat);

        var result = await Run(new FfmpegExecutionProcessor([graph], node, _Sp, _Sp.GetRequiredService<ILogger<FfmpegExecutionProcessor>>()));

        Assert.True(result.IsSuccess, string.Join("; ", result.Errors.Select(x => x.Description)));
        var probe = Exec.Probe(output);
        // Concatenation adds the lengths, 2 s from ClipA plus 1 s from ClipB, so about 3 s is
        // expected.
        Assert.InRange(probe.Duration, 2.9, 3.1);
        Assert.Equal((160, 120), probe.Size);
    }

    [Fact]
    public async Task ArgumentList_OrdersInputModifiersInputsFiltersAndOutputs()
    {
        var input = await Input(fx.ClipA);
        var crop = new CropNodeData(new object(), new FfmpegSize(100, 50), "10", "20", NodeDataTypes.Video);
        var node = FfmpegOut("/x/out.mkv", OutputCodec.Mkv, TranscodeVideo.Mpeg2);

        // Only builds the ffmpeg argument string without running anything, so a placeholder output
        // path like /x/out.mkv is enough.
        var args = new FfmpegNodeVisitor(_Sp).Visit(Chain(input, crop, node), IDataProvider.Empty).BuiltArgument;

        // The filter script is written to a temporary file whose name is not known in advance. It
        // is captured here and placed into the expected string.
        var script = Regex.Match(args, "-filter_complex_script \"([^\"]+)\"").Groups[1].Value;
        // Video stream 0:0 goes through the crop filter and is mapped as [cropv1], while audio
        // stream 0:1 is mapped straight from the input.
        Assert.Equal($"-i \"{fx.ClipA}\" -filter_complex_script \"{script}\" -map \"0:1\" -map \"[cropv1]\" -y -fps_mode \"passthrough\" " +
            "-f \"matroska\" -c:v \"mpeg2video\" \"/x/out.mkv\"", args);
        // The crop values 10, 20, 100 and 50 appear in the script as x, y, out_w and out_h.
        Assert.Equal("[0:0]crop=x=10:y=20:out_w=100:out_h=50[cropv1]", File.ReadAllText(script));
    }

    [Fact]
    public async Task UfdrExport_ZipsReportAndFiles()
    {
        var output = Out("case.ufdr");
        var node = new CellebriteUfdrOutputNodeData(new object(), null, output, "case", OutputCodec.Standard, null, PixelFormat.SameAsInput, null, null,
            null, null, false, false, null, false, false, false, false, false);
        var graph = Chain(await Input(fx.ClipA), node);
        var processor = new UFDRExecutionProcessor(node, [graph], _Sp.GetRequiredService<ITempFileManager>(), _Sp,
            _Sp.GetRequiredService<ILogger<UFDRExecutionProcessor>>());

        var result = await Run(processor);

        Assert.True(result.IsSuccess, string.Join("; ", result.Errors.Select(x => x.Description)));
        using var zip = ZipFile.OpenRead(output);
        // Backslashes are turned into slashes, so entry paths compare the same however the archive
        // wrote its separators.
        var entries = zip.Entries.Select(x => x.FullName.Replace('\\', '/')).ToList();
        var video = Assert.Single(entries, x => x.StartsWith("Files/Video/", StringComparison.Ordinal));
        // report.xml is read from inside the archive without being extracted.
        var report = XDocument.Load(zip.GetEntry("report.xml")!.Open());
        // Elements are matched by LocalName, so any namespace on the report's elements is ignored.
        var file = Assert.Single(report.Descendants().Where(x => x.Name.LocalName == "file"));
        Assert.Equal("/" + Path.GetFileName(video), (string?)file.Attribute("path"));
    }

    [Fact]
    public async Task FrameMd5Report_ListsOneHashPerFrame()
    {
        var output = Out("report.csv");
        var node = new FrameMd5OutputNodeData(new object(), null, output, "md5", OutputCodec.Standard, null, PixelFormat.SameAsInput, null, null, null,
            null, false, false, null, false, false, false);
        var graph = Chain(await Input(fx.ClipA), node);
        var processor = new FrameMd5ReportProcessor([graph], node, _Sp.GetRequiredService<ITempFileManager>(), _Sp,
            _Sp.GetRequiredService<ILogger<FrameMd5ReportProcessor>>());

        var result = await Run(processor);

        Assert.True(result.IsSuccess, string.Join("; ", result.Errors.Select(x => x.Description)));
        // Counts rows that start with a 32-digit hex hash whose next field is 0. ClipA has 50
        // frames (2 s at 25 fps), so 50 rows are expected.
        Assert.Equal(50, File.ReadAllLines(output).Count(x => Regex.IsMatch(x, "^[0-9a-f]{32},0,")));
    }

    [Fact]
    public async Task FrameAverage_HandsTheExtractedFramesToTheAverager()
    {
        var output = Out("average.bmp");
        var input = await Input(fx.ClipB);
        var node = new FrameAverageOutputNodeData(new object(), false, false, "average", [input], output);
        var processor = new FrameAverageExecutionProcessor([Chain(input, node)], node, _Sp.GetRequiredService<ITempFileManager>(), _Sp,
            _Sp.GetRequiredService<ILogger<FrameAverageExecutionProcessor>>());

        var result = await Run(processor);

        Assert.True(result.IsSuccess, string.Join("; ", result.Errors.Select(x => x.Description)));
        // ClipB's 25 frames must all reach the averager, along with the node's output path.
        Assert.Equal((25, output), (fx.Averager.Frames, fx.Averager.Output));
    }

    [Fact]
    public async Task Macroblock_ComparesTheExtractedFramesAndEncodesTheResult()
    {
        var output = Out("blocks.mkv");
        var input = await Input(fx.ClipB);
        // The analysis node goes between input and output, so the chain is input → analysis →
        // macroblock output.
        var analysis = new INPUT.Lib.NodeData.MacroblockNodeData.Remove4X4PredictionNodeData(new object());
        var node = new INPUT.Lib.NodeData.MacroblockNodeData.MacroblockOutputNodeData(new object(), TranscodeVideo.Mpeg2, output, "blocks", OutputCodec.Mkv,
            null, PixelFormat.SameAsInput, null, null, null, null, true, false, null, false, false, false, false, false, false);
        var processor = new MacroblockExecutionProcessor([Chain(input, analysis, node)], node, _Sp.GetRequiredService<ITempFileManager>(), _Sp,
            _Sp.GetRequiredService<ILogger<MacroblockExecutionProcessor>>());

        var result = await Run(processor);

        Assert.True(result.IsSuccess, string.Join("; ", result.Errors.Select(x => x.Description)));
        // The processor called the comparer with a rectangle size of 4 and 25 extracted frames.
        // The comparer copies them unchanged, and they are encoded back into an output of about 1
        // s.
        Assert.Equal((4, 25), (fx.Comparer.RectSize, fx.Comparer.Frames));
        Assert.InRange(Exec.Probe(output).Duration, 0.9, 1.1);
    }

    [Fact]
    public async Task PreviewImages_AreWrittenForTheInput()
    {
        // Out("") yields a fresh folder path, and CreateDirectory returns it as the processor's
        // working folder.
        var temp = Directory.CreateDirectory(Out(""));
        var graph = Chain(await Input(fx.ClipA), new CropNodeData(new object(), new FfmpegSize(64, 64), "0", "0", NodeDataTypes.Video));
        var processor = new PreviewImageExecutionProcessor(graph, temp, _Sp.GetRequiredService<ITempFileManager>(), _Sp,
            _Sp.GetRequiredService<ILogger<PreviewImageExecutionProcessor>>());

        var result = await Run(processor);

        Assert.True(result.IsSuccess, string.Join("; ", result.Errors.Select(x => x.Description)));
        // Only checks that at least one file appeared somewhere under the folder, without checking
        // names or formats.
        Assert.NotEmpty(Directory.GetFiles(temp.FullName, "*", SearchOption.AllDirectories));
    }

    [Fact]
    public async Task CanvasGap_PadsOnlyTheInputsOfTheCanvas()
    {
        // The app's file node hands its streams over; their durations give the clip lengths.
        async Task<FileInputNodeData> Clip(string path)
        {
            var node = await Input(path);
            // Adds one stream node for each stream in the loaded metadata, which gives the canvas
            // step per-stream durations to compare.
            node.Streams.AddRange(node.Metadata.Streams.Select(s => new StreamInputNodeData(new object(), "", ForceInputCodec.Auto, null,
                NodeDataTypes.SameAsSource, null, node, s, InputNodeState.None, null)));
            return node;
        }

        // other is never connected to the canvas, so it tests that the gap step leaves nodes
        // outside the canvas untouched.
        var (a, b, other) = (await Clip(fx.ClipA), await Clip(fx.ClipB), await Clip(fx.ClipB));
        var canvas = new CanvasEditorNodeData(new object(), new FfmpegSize(640, 240), null, "", null, 0, null, NodeDataTypes.Video, [a, b])
        {
            InputData = [new(a), new(b)]
        };
        var graph = Chain(a, canvas);
        graph.Add(b);
        graph.Connect(b, canvas);
        graph.Add(other);

        // The step is created through the container with the graph as an extra constructor
        // argument and run directly, without a processor.
        await ActivatorUtilities.CreateInstance<CanvasEditorGapStep>(_Sp, graph)
            .Execute(new INPUT.Lib.Execution.ExecutionContext(new ExecutionSettings(FileConflictStrategy.Overwrite, true, CancellationToken.None), new()));

        // The 1 s clip is padded to the 2 s clip's length; the input outside the canvas is left alone.
        Assert.Equal(TimeSpan.FromSeconds(1), Assert.IsType<TimePadNodeData>(Assert.Single(graph.GetNextItems(b))).StopDuration);
        // No node was inserted after other, so it has no successors.
        Assert.Empty(graph.GetNextItems(other));
    }

    [Fact]
    public async Task TimePadding_PadsAStreamOfUnknownDurationToTheLongestClip()
    {
        var a = await Input(fx.ClipA);
        // Wraps a metadata stream as a stream node whose parent is ClipA's node.
        StreamInputNodeData Stream(Models.Stream stream) => new(new object(), "", ForceInputCodec.Auto, null, NodeDataTypes.SameAsSource, new Metadata(), a, stream,
            InputNodeState.None, null);

        // The first stream has ClipA's known duration, and the second is an empty Stream with no
        // duration.
        var padding = new INodeData[] { Stream(a.Metadata.Streams[0]), Stream(new Models.Stream()) }
            .CalculateTimePadding(false, _Sp.GetRequiredService<ITimeZoneProvider>()).ToList();

        // The stream that already has the longest length gets zero padding. The unknown one is
        // padded by that full length, for example 0 and about 2 s for ClipA.
        Assert.Equal([(null, TimeSpan.Zero), (null, TimeSpan.FromSeconds(a.Metadata.Streams[0].Duration))], padding);
    }

    [Fact]
    public async Task ImageSequenceExport_WritesNumberedImages()
    {
        var output = Out("frame.png");
        var node = FfmpegOut(output, OutputCodec.Png);
        var graph = Chain(await Input(fx.ClipB), node);

        var result = await Run(new FfmpegExecutionProcessor([graph], node, _Sp, _Sp.GetRequiredService<ILogger<FfmpegExecutionProcessor>>()));

        Assert.True(result.IsSuccess, string.Join("; ", result.Errors.Select(x => x.Description)));
        // An image-sequence output writes one PNG per frame, so ClipB's 25 frames give 25 files.
        Assert.Equal(25, Directory.GetFiles(Path.GetDirectoryName(output)!, "*.png").Length);
    }

    [Fact]
    public void ImageSequencePattern_KeepsTheDigitCountAndMatchesWholeNames()
    {
        // Takes the parent of an unused path to get a fresh, empty folder for the sample files.
        var dir = Directory.GetParent(Out("x"))!;
        foreach (var name in new[] { "img0010.png", "img0011.png" })
            File.WriteAllBytes(Path.Combine(dir.FullName, name), []);

        var pattern = FfmpegImageFilePatternExtractor.GetPattern(dir);

        // Two names share the prefix img and a 4-digit counter, so the pattern keeps zero padding
        // as %04d.
        Assert.Equal(Path.Combine(dir.FullName, "img%04d.png"), pattern);
        // Only the exact name matches. A trailing .bak or an extra leading prefix is rejected, so
        // matching covers whole names.
        Assert.Equal(["img0010.png"], FfmpegImageFilePatternExtractor.GetPathsMatchingPattern("img%04d.png", ["img0010.png", "img0010.png.bak", "oldimg0010.png"]));
    }

    [Fact]
    public async Task ExtractFrames_ExportsEveryNthFrame()
    {
        var output = Out("frame.png");
        var node = FfmpegOut(output, OutputCodec.Png);
        // Keeps every 10th frame of ClipB's 25 frames before writing the images.
        var graph = Chain(await Input(fx.ClipB), new ExtractFramesNodeData(new object(), SelectFrameType.AllFrames, 10, null, NodeDataTypes.Video), node);

        var result = await Run(new FfmpegExecutionProcessor([graph], node, _Sp, _Sp.GetRequiredService<ILogger<FfmpegExecutionProcessor>>()));

        Assert.True(result.IsSuccess, string.Join("; ", result.Errors.Select(x => x.Description)));
        // Frames 0, 10 and 20 are kept from 0–24, which gives 3 images.
        Assert.Equal(3, Directory.GetFiles(Path.GetDirectoryName(output)!, "*.png").Length);
    }

    [Fact]
    public void LensDatabase_WritesNumbersWithAPointUnderACommaCulture()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma as the decimal separator, so culture-dependent formatting would write
        // 1,5 instead of 1.5.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("de-DE");
        try
        {
            // The crop factor property and the argument passed to GetDbXml are both 1.5, so either
            // source yields the same 1.5 text.
            var lens = XDocument.Parse(new LensfunNodeData(new object()) { K1 = 0.25, CropFactor = 1.5 }.GetDbXml(1.5)).Descendants("lens").Single();

            Assert.Equal(("1.5", "1.5", "0.25"), (lens.Element("cropfactor")!.Value, lens.Element("aspect-ratio")!.Value,
                lens.Descendants("distortion").Single().Attribute("k1")!.Value));
        }
        finally
        {
            // Restores the thread's culture even if an assertion fails, so later tests on this
            // thread are not affected.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public async Task OutputFileName_TakesTokensFromTheInput()
    {
        var names = _Sp.GetRequiredService<IProcessFileNameHelper>();

        // ClipA is a.mp4, so %InputFileName becomes a and %OriginalFileExtension becomes mp4
        // without the dot, giving /out/a-mp4.mkv.
        var name = names.ProcessOutputFileName(await Input(fx.ClipA), "/out/%InputFileName-%OriginalFileExtension.mkv");

        Assert.Equal("/out/a-mp4.mkv", name);
    }

    [Fact]
    public async Task Progress_IsReadFromTheFfmpegOutput()
    {
        var output = Out("progress.mkv");
        var node = FfmpegOut(output, OutputCodec.Mkv, TranscodeVideo.Mpeg2);
        var graph = Chain(await Input(fx.ClipA), node);
        var processor = new FfmpegExecutionProcessor([graph], node, _Sp, _Sp.GetRequiredService<ILogger<FfmpegExecutionProcessor>>());
        // Finds the ffmpeg step by exact type and sums the weights of all steps and of the steps
        // before it. This places the step's share of the 0–100 progress scale.
        var step = processor.ExecutionSteps.Single(x => x.GetType() == typeof(FfmpegExecutionStep));
        var total = processor.ExecutionSteps.Sum(x => x.ProgressWeight);
        var before = processor.ExecutionSteps.GetAllPreviousItems(step).Sum(x => x.ProgressWeight);
        var reports = new List<int>();

        // SyncProgress reports on the calling thread. Progress<T> would post to a captured context
        // instead, and its reports could arrive after Run returns.
        await Run(processor, new SyncProgress(reports.Add));

        // There must be a report strictly inside the ffmpeg step's range. For example, total 4,
        // before 1 and step weight 2 require a value between 25 and 75, which shows that progress
        // came from ffmpeg's own output.
        Assert.Contains(reports, x => x > 100 * before / total && x < 100 * (before + step.ProgressWeight) / total);
    }

    [Fact]
    public async Task MissingInput_ReportsTheFfmpegError()
    {
        var gone = Out("gone.mp4");
        // The copy exists while Input loads its metadata and is deleted before the run, so the
        // graph is valid but ffmpeg cannot open the file.
        File.Copy(fx.ClipA, gone);
        var node = FfmpegOut(Out("never.mkv"), OutputCodec.Mkv);
        var graph = Chain(await Input(gone), node);
        File.Delete(gone);

        var result = await Run(new FfmpegExecutionProcessor([graph], node, _Sp, _Sp.GetRequiredService<ILogger<FfmpegExecutionProcessor>>()));

        Assert.False(result.IsSuccess);
        // Exactly one error is expected, carrying the ffmpeg step's error title key.
        Assert.Equal(LocalizationKey.FfmpegExecutionStep_Error_Title_Text, Assert.Single(result.Errors).LocKey);
    }

    private sealed class SyncProgress(Action<int> report) : IProgress<int>
    {
        /// <summary>
        /// Calls the callback immediately on the reporting thread.
        /// </summary>
        public void Report(int value) => report(value);
    }
}

public sealed class Averager : IFrameAverager
{
    public int Frames { get; private set; }
    public string? Output { get; private set; }

    public Task FrameAverageAsync(IEnumerable<string> imageFiles, string outputFile, CancellationToken token)
    {
        (Frames, Output) = (imageFiles.Count(), outputFile);
        // Copies the first frame to the output path, so the output file exists after the call
        // without any averaging.
        File.Copy(imageFiles.First(), outputFile);
        return Task.CompletedTask;
    }
}

public sealed class Comparer : IImageComparer
{
    public int RectSize { get; private set; }
    public int Frames { get; private set; }

    public Task Compare(int rectSize, DirectoryInfo sourceDirectory, DirectoryInfo outputDirectory, IProgress<int> progress)
    {
        // Only .bmp files directly in the source folder are counted and copied.
        var frames = sourceDirectory.GetFiles("*.bmp");
        (RectSize, Frames) = (rectSize, frames.Length);
        // Each frame is copied to the output folder unchanged under its own name, which gives the
        // processor frames to encode.
        foreach (var frame in frames)
            frame.CopyTo(Path.Combine(outputDirectory.FullName, frame.Name));
        return Task.CompletedTask;
    }
}

internal static class Exec
{
    /// <summary>
    /// Banner and log output are reduced to errors only, so stderr holds just the failure text that
    /// Run reports.
    /// </summary>
    public static string Ffmpeg(string arguments) => Run("ffmpeg", "-hide_banner -loglevel error " + arguments);

    public static (IReadOnlyList<string> Streams, double Duration, (int, int) Size) Probe(string path)
    {
        // default=nw=1 prints bare key=value lines without section headers. Entries are then split
        // on newlines and trimmed, which also drops any carriage returns.
        var lines = Run("ffprobe", $"-v error -show_entries stream=codec_type,width,height:format=duration -of default=nw=1 \"{path}\"")
            .Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // Returns every value for a key in output order, for example "width=320" gives "320".
        string[] Values(string key) => [.. lines.Where(x => x.StartsWith(key + "=", StringComparison.Ordinal)).Select(x => x[(key.Length + 1)..])];
        // Duration is parsed with the invariant culture because ffprobe writes a point. Width and
        // height come from the first lines that carry them.
        return (Values("codec_type"), double.Parse(Values("duration")[0], System.Globalization.CultureInfo.InvariantCulture),
            (int.Parse(Values("width")[0]), int.Parse(Values("height")[0])));
    }

    public static string Run(string program, string arguments)
    {
        // Both streams are redirected so the output can be returned and stderr can serve as the
        // failure message.
        using var process = Process.Start(new ProcessStartInfo(program, arguments) { RedirectStandardOutput = true, RedirectStandardError = true })!;
        // stdout is read to the end before stderr, and both are read before waiting for exit.
        var output = process.StandardOutput.ReadToEnd();
        var error = process.StandardError.ReadToEnd();
        process.WaitForExit();
        // A nonzero exit code fails the calling test, with stderr as the assertion message.
        Assert.True(process.ExitCode == 0, error);
        return output;
    }
}
