using ClosedXML.Excel;
using INPUT.Excel.FrameReporting;
using INPUT.Lib;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;

namespace INPUT.Tests;

/// <summary>
/// The Excel frame report of one video: the probe the app runs, then the reports it registers (summary, then ffprobe)
/// write their sheets into one workbook, one row per frame.
/// </summary>
public class FrameReportJobTests
{
    /// <summary>
    /// No markers, so the summary holds only the frame rows.
    /// </summary>
    private sealed class NoMarkers : IFileListSearch
    {
        public IEnumerable<MarkerInputNodeData> GetMarkers(VideoFileInfo fileInfo, int streamIndex) => [];
    }

    [Fact]
    public async Task WorkbookHoldsSummaryAndProbeSheetsWithOneRowPerFrame()
    {
        var dir = Directory.CreateTempSubdirectory("frames");
        var clip = new FileInfo(Path.Combine(dir.FullName, "clip.mkv"));
        // Needs ffmpeg on the PATH; 10 fps for 1 second gives the 10 frames asserted below.
        System.Diagnostics.Process.Start("ffmpeg", ["-v", "error", "-f", "lavfi", "-i", "testsrc=size=160x120:rate=10:duration=1", "-c:v", "mpeg4", clip.FullName])!.WaitForExit();
        using var provider = new ServiceCollection().AddInputLib().BuildServiceProvider();
        var index = provider.GetRequiredService<IIndexService>();
        var node = new FileInputNodeData(new object(), clip.Name, ForceInputCodec.Auto, filePath: clip.FullName, inputPath: clip.FullName) { AggregateInfo = AggregateMediaInfo.Default };
        await provider.GetRequiredService<IFileLoader>().LoadNodeData([node]);
        // the file list's stream node under the file, as the app's stream view model hands it on
        var stream = node.FileInfo!.Metadata.Streams[0];
        node.Streams.Add(new StreamInputNodeData(null!, "Cam1", ForceInputCodec.Auto, null, NodeDataTypes.Video, new Metadata(), node, stream, InputNodeState.None, ""));
        // Frames are indexed before the reports run, since they read frames from the index.
        await (await index.GetFileInfo(node, null, CancellationToken.None)).Index.LoadFramesAsync(CancellationToken.None);

        var probe = new ProbeDataProvider(NullLogger<ProbeDataProvider>.Instance).Probe(clip, null!, null, CancellationToken.None);
        // Counting from one: at 10 fps frame 2 starts 0.1 s in, the "0:00:00.100" asserted below.
        var settings = Options.Create(new GeneralAppSettings { CountFramesFromZero = false });
        IFrameReport[] reports = [new SummaryReport(index, new Localizer(), new NoMarkers(), settings, provider.GetRequiredService<ITimeZoneProvider>()), new ProbeReport(new Localizer(), index, settings)];
        using var workbook = new XLWorkbook();
        // Written in order, so the summary sheet comes before the ffprobe sheet.
        foreach (var report in reports)
            await report.Write(workbook, node, probe, CancellationToken.None);

        Assert.Equal(10, probe.Count);
        Assert.Equal([nameof(LocalizationKey.FrameAnalysis_Summary), nameof(LocalizationKey.FrameAnalysis_FFprobe)], workbook.Worksheets.Select(w => w.Name));
        var summary = workbook.Table(SummaryReport.DataTable);
        Assert.Equal(10, summary.DataRange.RowCount());
        // The running time 0.1 s is formatted as h:mm:ss.fff.
        Assert.Contains(summary.DataRange.CellsUsed(), c => c.GetString() == "0:00:00.100"); // running time of frame 2
        Assert.Equal(10, workbook.Table(ProbeReport.DataTable).DataRange.RowCount());
        dir.Delete(true);
    }
}
