/*
 * Builds a localized summary worksheet for one file node by loading its indexed file info, writing
 * a header with the file path and SHA-256 hash, and matching each probe row to an indexed frame.
 * Write delegates to GenerateReport, which does all the work. The local functions GetFrameAsync
 * and ToSummaryRow read the stream map, marker lookup, GPS index and reusable Frame set up earlier
 * in GenerateReport. Rows whose frame cannot be found are dropped, and the rest are sorted by
 * adjusted time before becoming table rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ClosedXML.Excel;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Gps;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Properties;
using Microsoft.Extensions.Options;

namespace INPUT.Excel.FrameReporting;

public class SummaryReport : IFrameReport
{
    public const string DataTable = "tblSummaryData";

    private readonly IIndexService indexService;
    private readonly ILocalizer stringLocalizer;
    private readonly IFileListSearch fileList;
    private readonly IOptions<GeneralAppSettings> appSettings;
    private readonly ITimeZoneProvider timeZoneProvider;

    public SummaryReport(IIndexService indexService, ILocalizer stringLocalizer, IFileListSearch fileList, IOptions<GeneralAppSettings> appSettings, ITimeZoneProvider timeZoneProvider)
    {
        this.indexService = indexService;
        this.stringLocalizer = stringLocalizer;
        this.fileList = fileList;
        this.appSettings = appSettings;
        this.timeZoneProvider = timeZoneProvider;
    }

    /// <summary>
    /// Yields null when the path is null or no file exists there, so the header's hash entry gets
    /// no value. Otherwise it hashes the file's contents, honouring the token.
    /// </summary>
    internal static async Task<string?> ComputeFileHashAsync(string path, CancellationToken token)
    {
        return path != null && new FileInfo(path)?.Exists == true ? await Sha256Mixins.ComputeSha256HashAsync(new FileInfo(path), token).ConfigureAwait(continueOnCapturedContext: false) : null;
    }

    public Task Write(IXLWorkbook workbook, IInputNodeData nodeData, IReadOnlyList<ProbeDataRow> probeData, CancellationToken token)
        => GenerateReport(nodeData, workbook, true, probeData, token);

    public async Task GenerateReport(IInputNodeData nodeData, IXLWorkbook workbook, bool isFileDetailsWorksheetRequired, IReadOnlyList<ProbeDataRow> probeData, CancellationToken token)
    {
        // With no file info or no index the method returns before adding any worksheet, so the
        // workbook is left unchanged.
        VideoFileInfo fileInfo = await indexService.GetFileInfo(nodeData, null, token).ConfigureAwait(continueOnCapturedContext: false);
        if (fileInfo == null)
        {
            return;
        }
        IIndex index = fileInfo.Index;
        if (index == null)
        {
            return;
        }
        bool isAceFormat = fileInfo.IsAceFormat;
        // Streams are used only for a file node whose stream list has a non-null first entry.
        // Otherwise the list is empty.
        List<StreamInputNodeData> list = ((nodeData is FileInputNodeData fileInputNodeData && fileInputNodeData.Streams is { Count: >= 1 } && fileInputNodeData.Streams[0] != null) ? fileInputNodeData.Streams : new List<StreamInputNodeData>());
        // Keyed by each stream's zero-based index, which ToSummaryRow uses to find a frame's
        // stream. ToDictionary throws if two streams share an index.
        Dictionary<int, StreamInputNodeData> streams = list.ToDictionary((StreamInputNodeData x) => x.Stream.Index) ?? new Dictionary<int, StreamInputNodeData>();
        IXLCell cellToInsert = workbook.AddWorksheet(stringLocalizer[LocalizationKey.FrameAnalysis_Summary]).WriteHeader((stringLocalizer[LocalizationKey.FrameAnalysis_FilePath] + ": ", fileInfo.OriginalFilePath), (stringLocalizer[LocalizationKey.FrameAnalysis_FileHash] + ": ", await ComputeFileHashAsync(fileInfo.OriginalFilePath, token).ConfigureAwait(continueOnCapturedContext: false)));
        DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
        // The separators are quoted so they come out literally. With ':' and '.' as separators,
        // 3725.5 seconds formats as "1:02:05.500".
        string runningTimeFormat = $"h'{dateTimeFormat.TimeSeparator}'mm'{dateTimeFormat.TimeSeparator}'ss'{CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator}'fff";
        IGpsIndex? gpsIndex = fileInfo.GpsIndex;
        // Groups the markers of every stream by (stream index, frame index), so ToSummaryRow can
        // find a frame's markers in one lookup.
        ILookup<(int stream, int frame), MarkerInputNodeData> markers = streams.SelectMany((KeyValuePair<int, StreamInputNodeData> x) => fileList.GetMarkers(fileInfo, x.Key)).ToLookup((MarkerInputNodeData x) => (x.SourceFrame.StreamIndex, x.SourceFrame.Index));
        // One Frame instance serves as the lookup key for every probe row. SelectAwait awaits each
        // lookup before starting the next, so its fields describe one row at a time.
        Frame tempFrame = new Frame();

        async ValueTask<(ProbeDataRow row, Frame frame)> GetFrameAsync(ProbeDataRow row)
        {
            tempFrame.Index = row.FrameNumber;
            // Probe rows number streams from one, while the index and the stream map use
            // zero-based stream numbers.
            tempFrame.StreamIndex = row.Stream - 1;
            tempFrame.Pts = row.Pts;
            return (row, frame: await index.GetFrame(tempFrame, 0, fileInfo.Metadata.SeekMode, token).ConfigureAwait(continueOnCapturedContext: false));
        }

        SummaryRow ToSummaryRow((ProbeDataRow row, Frame frame) x)
        {
            var (probeRow, frame) = x;
            StreamInputNodeData streamInputNodeData = streams[frame.StreamIndex];
            // Only the first marker on a frame supplies the image name and note. A frame without
            // markers leaves both null.
            MarkerInputNodeData markerInputNodeData = markers[(frame.StreamIndex, frame.Index)].FirstOrDefault();
            SummaryRow result = default(SummaryRow);
            token.ThrowIfCancellationRequested();
            // Converts back to the one-based stream number shown in the report.
            result.Stream = frame.StreamIndex + 1;
            result.CameraName = streamInputNodeData.Name;
            int num = frame.Index;
            IOptions<GeneralAppSettings> obj = appSettings;
            // With CountFramesFromZero set, frame index 41 is shown as 41; otherwise, including
            // when the settings are absent, it is shown as 42.
            if (obj != null && obj.Value is { CountFramesFromZero: true })
            {
                result.FrameNumber = num;
            }
            else
            {
                result.FrameNumber = num + 1;
            }
            // Frames from audio streams are reported with the picture frame type instead of their
            // own type.
            result.FrameType = ((streamInputNodeData?.Stream is { IsAudio: true }) ? CameraFrame.FrameTypePicture : frame.FrameType);
            result.RunningTime = FormatRunningTime(probeRow.PtsTime, runningTimeFormat);
            double? durationTime = probeRow.DurationTime;
            // A duration of 0.0333667 seconds becomes 0.033, and a missing duration stays null.
            result.Duration = ((durationTime.HasValue) ? new double?(Math.Round(durationTime.GetValueOrDefault(), 3)) : null);
            result.DateTime = frame.Timestamp;
            result.AdjustedDateTime = frame.UserDateTime(streamInputNodeData);
            // Byte position and size are filled only for Ace-format files and are null for all
            // other files.
            result.Position = (isAceFormat ? frame.OriginalBytePosition : null);
            result.Size = (isAceFormat ? new long?(probeRow.Size) : null);
            result.CalculatedGps = gpsIndex?.GetTimestampedGpsLocation(frame, timeZoneProvider.Current)?.ToString();
            result.Hash = probeRow.Hash;
            result.MarkedImageName = ((markerInputNodeData == null) ? null : markerInputNodeData.Name);
            result.MarkedImageNote = ((markerInputNodeData == null) ? null : markerInputNodeData.Description);
            return result;
        }

        // Rows are ordered by adjusted time position. Ties are broken by the original byte
        // position, or by the byte position when the original one is null.
        IReadOnlyList<SummaryRow> summaryData = await probeData.ToAsyncEnumerable().SelectAwait(GetFrameAsync, token).Where(((ProbeDataRow row, Frame frame) x) => x.frame != null)
            .Select(((ProbeDataRow row, Frame frame) x) => (x.row, x.frame))
            .OrderBy(((ProbeDataRow row, Frame frame) x) => x.frame.AdjustedTimePosition)
            .ThenBy(((ProbeDataRow row, Frame frame) x) => x.frame.OriginalBytePosition ?? x.frame.BytePosition)
            .Select(ToSummaryRow)
            .ToListAsync(token)
            .ConfigureAwait(continueOnCapturedContext: false);
        // After inserting the rows as a table, it trims several column groups, indents the
        // Computer column, localizes the headers, merges header values and fits the column widths.
        cellToInsert.InsertTable(summaryData, "tblSummaryData", createTable: true).TrimGroup("Computer").TrimGroup("DateTimeSortable")
            .TrimGroup("Duration")
            .TrimGroup("Position")
            .TrimGroup("DataReference")
            .Indent((string x) => x == "Computer", 1)
            .Localize<SummaryRow>(stringLocalizer)
            .MergeHeaderValues()
            .FitColumns();
    }

    /// <summary>
    /// A missing time gives null, which leaves the running-time cell empty.
    /// </summary>
    internal static string? FormatRunningTime(double? seconds, string format)
    {
        if (!seconds.HasValue)
        {
            return null;
        }
        return TimeSpan.FromSeconds(seconds.Value).ToString(format, CultureInfo.CurrentCulture);
    }
}
