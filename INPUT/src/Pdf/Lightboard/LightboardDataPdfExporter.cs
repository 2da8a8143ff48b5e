using CommunityToolkit.Mvvm.DependencyInjection;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Services;
using INPUT.Lightboard;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.Services;
using Microsoft.Extensions.Logging;
using System.Buffers;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace INPUT.Pdf.Lightboard;

public sealed partial class LightboardDataPdfExporter : ILightboardDataPdfExporter
{
    private const int GraphWidth = 190;
	private const int GraphHeight = 275;

	private IDispatcher Dispatcher { get; }

    private ITaskRunner TaskRunner { get; }

    private ITempFileManager FileManager { get; }

    private ILocalizer Loc { get; }

    private ILogger<LightboardDataPdfExporter> Logger { get; }

    private IPdfService PdfService { get; }

    private IProcessManager ProcessManager { get; }

    public LightboardDataPdfExporter(
        IDispatcher dispatcher,
        ITaskRunner taskRunner,
        ILocalizer localizer,
        ITempFileManager fileManager,
        IProcessManager processManager,
        ILogger<LightboardDataPdfExporter> logger,
        IPdfService pdfService)
    {
        Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        TaskRunner = taskRunner ?? throw new ArgumentNullException(nameof(taskRunner));
        Loc = localizer ?? throw new ArgumentNullException(nameof(localizer));
        FileManager = fileManager ?? throw new ArgumentNullException(nameof(fileManager));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        PdfService = pdfService ?? throw new ArgumentNullException(nameof(pdfService));
        ProcessManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
    }

    /// <summary>
    /// This method exports the lightboard data to a PDF file, optionally signs it and opens it.
    /// </summary>
    /// <param name="filePath">The path of the PDF file.</param>
    /// <param name="vfrFileInfo">The details of the video file.</param>
    /// <param name="intervalStart">The first interval shown in the graphs.</param>
    /// <param name="intervalEnd">The last interval shown in the graphs.</param>
    /// <param name="calculations"> <see cref="LightboardCalculation"/> containing the lightboard calculations.</param>
    /// <param name="includeSignature">Whether a signature is appended to the PDF file.</param>
    /// <returns>Returns true if the PDF file was created.</returns>
    public async Task<bool> ExportData(string filePath, IEnumerable<LightboardCalculation> calculations, VfrFileInfo vfrFileInfo, int intervalStart, int intervalEnd, bool includeSignature)
    {
        // The sequence is read only once here, so later Min, Max and per-interval reads all see
        // the same list.
        var lightboardCalculations = calculations.ToList();

        var result = await TaskRunner.RunAsync<PdfExportResult>(() =>
        {
            try
            {
                var configuration = new PdfDocumentConfiguration
                {
                    Header = Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_Header_Text).ToUpper(CultureInfo.CurrentCulture),
                };

                using (var stream = File.Create(filePath))
                using (var exportManager = new PdfExportManager(configuration, stream))
                {
                    // Graph images go to a fresh random temp folder, so the BMP scan in
                    // CreateGraphTable finds only this export's files.
                    var directory = new DirectoryInfo(FileManager.GetTempDirectory()).NewRandomDirectory(null);

                    Logger.LogInformation("Adding file information to the report.");
                    exportManager.Add(AddFileInfoToTable(vfrFileInfo, lightboardCalculations));
                    exportManager.AddSeparator();

                    var calculationList = lightboardCalculations.ToList();

                    Logger.LogInformation("Adding graphs to the report.");
                    exportManager.Add(CreateGraphTable(intervalStart, intervalEnd, calculationList, directory));
                    exportManager.AddSeparator();

                    Logger.LogInformation("Adding duration tables to the report.");
                    exportManager.Add(new PdfTable(2)
                    {
                        Cells =
                        {
                            new PdfTableCell(CreateSampledDurationTable(calculationList)) { Padding = 4 },
                            new PdfTableCell(CreateUnsampledDurationTable(calculationList)) { Padding = 4 },
                        },
                    });
                    exportManager.AddSeparator();

                    Logger.LogInformation("Report created.");
                    // The result is taken before the stream is disposed. Signing and opening
                    // happen after the file has been closed.
                    return exportManager.GetPdfExportResult();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Failed to create the report.");
                return null;
            }
        }).ConfigureAwait(false);

        // A null result means the report failed. In that case nothing is signed or opened, and the
        // file that was already created is left on disk.
        if (result == null)
        {
            return false;
        }

        if (includeSignature)
        {
            await PdfService.AppendSignature(new FileInfo(filePath), result).ConfigureAwait(false);
        }

        // The report is opened only after any signature has been appended, so the viewer shows the
        // final file.
        ProcessManager.StartProcess(filePath);
        return true;
    }

    /// <summary>
    /// This method creates the table containing the sampled duration of the lightboards.
    /// The table contains the minimum, maximum and average duration of the lightboards.
    /// The table is displayed in the PDF file.
    /// </summary>
    /// <param name="calculations"> <see cref="LightboardCalculation"/> containing the sampled duration and the unsampled duration of the lightboards.</param>
    /// <returns>Returns a <see cref="PdfTable"/> containing the sampled duration of the lightboards.</returns>
    private PdfTable CreateSampledDurationTable(List<LightboardCalculation> calculations)
        => CreateDurationTable(LocalizationKey.VfrLightboard_TimingReport_SampledDuration_Text, calculations.Select(x => x.SampledDuration).ToList());

    /// <summary>
    /// The same table for the unsampled duration of the lightboards.
    /// </summary>
    private PdfTable CreateUnsampledDurationTable(List<LightboardCalculation> calculations)
        => CreateDurationTable(LocalizationKey.VfrLightboard_TimingReport_UnsampledDuration_Text, calculations.Select(x => x.UnsampledDuration).ToList());

    private PdfTable CreateDurationTable(LocalizationKey title, List<double> durations)
    {
        var tableContainer = new PdfTable(1);
        tableContainer.Cells.Add(new PdfTableCell(new PdfTextElement(Loc.GetString(title), PdfFontStyle.Subtitle)));
        tableContainer.Cells.Add(new PdfTableCell(new PdfTable(3)
        {
            BorderThickness = 1,
            Cells =
            {
                new PdfTextElement(Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_Minimum_Text), PdfFontStyle.Label),
                new PdfTextElement(Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_Maximum_Text), PdfFontStyle.Label),
                new PdfTextElement(Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_Average_Text), PdfFontStyle.Label),
                new PdfTextElement(Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_Value_Text, durations.Min()), PdfFontStyle.Body),
                new PdfTextElement(Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_Value_Text, durations.Max()), PdfFontStyle.Body),
                new PdfTextElement(Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_Value_Text, durations.Average().ToString("F3", CultureInfo.InvariantCulture)), PdfFontStyle.Body),
            },
        }));
        return tableContainer;
    }

	/// <summary>
	/// This method adds the file information to the table.
	/// The file information contains the file name, the file hash, the frame range and the created time.
	/// The file hash is used to verify the integrity of the data.
	/// The frame range is the range of the light boards.
	/// The created time is the time when the PDF file is created.
	/// </summary>
	/// <param name="vfrFileInfo">The details of the video file.</param>
	/// <param name="lightboardCalculations"> <see cref="LightboardCalculation"/> containing the frame numbers of the lightboards.</param>
	/// <returns>Returns a <see cref="PdfTable"/> containing the file information.</returns>
	private PdfTable AddFileInfoToTable(VfrFileInfo vfrFileInfo, IEnumerable<LightboardCalculation> lightboardCalculations)
	{
		var table = new PdfTable([1, 4]) { BorderThickness = 0 };

		table.Cells.Add(new PdfTableCell(new PdfTextElement(Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_InfoHeader_Text), PdfFontStyle.Subtitle))
		{
			ColumnSpan = 2,
		});

		table.Cells.Add(new PdfTextElement(Loc.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileName_Text), PdfFontStyle.Label));
		// A null file info or path gives empty text rather than an error.
		table.Cells.Add(new PdfTextElement(Path.GetFileName(vfrFileInfo?.VideoFilePath) ?? string.Empty, PdfFontStyle.Body));

		table.Cells.Add(new PdfTextElement(Loc.GetString(LocalizationKey.InterrogateTab_FfmpegMetadata_FileHash_Text, "SHA-512"), PdfFontStyle.Label));
		table.Cells.Add(new PdfTextElement(vfrFileInfo?.VideoFileHash ?? string.Empty, PdfFontStyle.Body));

		table.Cells.Add(new PdfTextElement(Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_FrameRange_Text), PdfFontStyle.Label));
		// Min and Max throw on an empty list. That exception is caught in ExportAsync, so an empty
		// list of calculations gives false.
		table.Cells.Add(new PdfTextElement($"{lightboardCalculations.Min(x => x.FrameNumber)} - {lightboardCalculations.Max(x => x.FrameNumber)}", PdfFontStyle.Body));

		table.Cells.Add(new PdfTextElement(Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_Created_Text), PdfFontStyle.Label));
		table.Cells.Add(new PdfTextElement(DateTime.Now.ToString("g", CultureInfo.CurrentCulture), PdfFontStyle.Body));

		return table;
	}

	/// <summary>
	/// This method creates a graph for each interval and adds the saved graph images to the table.
	/// </summary>
	/// <param name="intervalStart">The first interval for which a graph is created.</param>
	/// <param name="intervalEnd">The last interval for which a graph is created.</param>
	/// <param name="lightboardCalculations"> <see cref="LightboardCalculation"/> containing the lightboard calculations.</param>
	/// <param name="directory"><see cref="DirectoryInfo"/> containing the directory where the graphs are saved.</param>
	private PdfTable CreateGraphTable(int intervalStart, int intervalEnd, List<LightboardCalculation> lightboardCalculations, DirectoryInfo directory)
	{
		var intervalNum = 1;
		var mainTable = new PdfTable(5)
		{
			Cells =
			{
				new PdfTableCell(new PdfTextElement(Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_GraphsLabel_Text), PdfFontStyle.Subtitle))
				{
					ColumnSpan = 5,
				},
			},
		};

		// The range runs from intervalEnd down to intervalStart, so intervalNum 1 goes with the
		// highest interval. If intervalEnd is less than intervalStart by more than one, the count
		// is negative and Enumerable.Range throws, and the export returns false.
		var intervals = Enumerable.Range(intervalStart, intervalEnd-intervalStart+1).Reverse().ToList();

		foreach (var interval in intervals)
		{
			// The graph is a WPF control, so it is created, measured and rendered on the
			// dispatcher thread and not on the task runner thread.
			Dispatcher.Invoke(() =>
			{
				var graph = CreateGraph(lightboardCalculations, interval, intervalNum);
				// intervalNum is captured by the dispatcher lambda and changed inside it. Because
				// Dispatcher.Invoke is synchronous, each header still gets the next number in loop
				// order.
				intervalNum += 1;
				SaveGraphImage(graph, directory);
			});
		}

		// Graph files are read back from the folder instead of kept in a list, so their order here
		// rests on creation time, newest first. Graphs were rendered from intervalEnd down to
		// intervalStart, so newest first puts the intervalStart graph first in the report.
		var graphFiles = directory.EnumerateFiles("*.bmp").OrderByDescending(x => x.CreationTime);

		foreach (var graphFile in graphFiles)
		{
			mainTable.Cells.Add(new PdfTableCell(new PdfImage(graphFile)) { Padding = 5 });
		}

		return mainTable;
	}

	/// <summary>
	/// This method renders the graph and saves it to a bitmap file.
	/// </summary>
	/// <param name="graphControl"><see cref="CustomGraphControl"/> containing the graph.</param>
	/// <param name="directory"><see cref="DirectoryInfo"/> containing the directory where the graph will be saved.</param>
	private void SaveGraphImage(CustomGraphControl graphControl, DirectoryInfo directory)
	{
		// 96 DPI is used so one bitmap pixel matches one device-independent unit. The bitmap is
		// then exactly GraphWidth by GraphHeight pixels.
		var renderBitmap = new RenderTargetBitmap(GraphWidth, GraphHeight, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
		// Measure, Arrange and UpdateLayout lay out a control that is never shown, so it renders
		// at the fixed GraphWidth by GraphHeight size.
		graphControl.Measure(new Size(GraphWidth, GraphHeight));
		graphControl.Arrange(new Rect(0, 0, GraphWidth, GraphHeight));
		graphControl.UpdateLayout();
		// Rendering is queued at Loaded priority so it runs after the layout pass that was just
		// forced.
		graphControl.Dispatcher.Invoke(DispatcherPriority.Loaded, new Action(() => renderBitmap.Render(graphControl)));
		// The file name is the graph header, which depends only on the running count. Two graphs
		// with the same header would share one file, and the later one would overwrite the
		// earlier.
		using (var fileStream = File.Open(Path.Combine(directory.FullName, graphControl.Header + ".bmp"), FileMode.Create))
		{
			var bitmapEncoder = new BmpBitmapEncoder();
			bitmapEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));
			bitmapEncoder.Save(fileStream);
		}
	}

	/// <summary>
	/// This method creates a graph from the lightboard calculations.
	/// </summary>
	/// <param name="lightboardCalculations"> <see cref="LightboardCalculation"/> containing the lightboard calculations.</param>
	/// <param name="interval">The interval of the lightboards shown in the graph.</param>
	/// <param name="fromStart">The number of intervals shown in the graph header.</param>
	private CustomGraphControl CreateGraph(List<LightboardCalculation> lightboardCalculations, int interval, int fromStart)
	{
		var graph = new CustomGraphControl
		{
			Header = fromStart != 1 ? Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_GraphIntervals_Text, fromStart) : Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_GraphSingleInterval_Text),
		};
		// Every entry is considered, and index interval - 1 is read from each.
		// Entries whose IntervalCalculations list is too short for this interval are left out.
		var currentIntervalCalc = lightboardCalculations
			.Where(x => x.IntervalCalculations.Count > 0 && (interval - 1) < x.IntervalCalculations.Count)
			.Select(x => x.IntervalCalculations[interval - 1])
			.ToArray();

		// With no usable entry, min, max and average would all fall back to 0. This throws
		// instead, and ExportAsync catches it and returns false.
		if (currentIntervalCalc.Length == 0)
		{
			Logger.LogError("Interval {Interval} is empty.", interval);
			throw new ArgumentException($"""
				Analysis data is bogon.
				Verify that the lightboard interval {interval} is not empty.
				We were unable to create a graph from a bogon lightboard interval.
				""");
		}

		graph.SampleSizeText = Loc.GetString(LocalizationKey.VfrLightboard_TimingReport_GraphSampleSize_Text, currentIntervalCalc.Length);

		// The time setting is read from the first calculation only, so every calculation is taken
		// to share it. An empty list throws here.
		var timeSettingInMs = lightboardCalculations[0].TimeSettingInMs;

		CalcMinMaxAverage(currentIntervalCalc, out var min, out var max, out var averageValue, timeSettingInMs);

		graph.GenerateGraph((int)Math.Round(min), (int)Math.Round(max), averageValue, interval, null);

		return graph;
	}

	/// <summary>
	/// This method checks if the duration is not null and calculates the minimum, maximum and average number of samples.
	/// </summary>
	/// <param name="currentIntervalCalc">The number of samples for each light board.</param>
	/// <param name="minDuration">This parameter contains the minimum number of samples.</param>
	/// <param name="maxDuration">This parameter contains the maximum number of samples.</param>
	/// <param name="averageDuration">This parameter contains the average number of samples.</param>
	/// <param name="timeSettingInMs">The time setting in milliseconds.</param>
	public static void CalcMinMaxAverage(int[] currentIntervalCalc, out double minDuration, out double maxDuration, out double averageDuration, double timeSettingInMs)
    {
		// Only non-negative sample counts count toward the minimum and the average.
		List<int> notNullDuration = currentIntervalCalc.Where(x => x >= 0).ToList();
		// Example: counts {-1, 3, 5} at 40 ms give a minimum of 120, a maximum of 200 and an
		// average of 160.
		minDuration = notNullDuration.Count != 0 ? minDuration = notNullDuration.Min() * timeSettingInMs : 0.0;
		// The maximum is taken over every value, including negative ones. If all values are
		// negative, the maximum is negative while the minimum and average stay at 0.
		maxDuration = currentIntervalCalc.Length != 0 ? maxDuration = currentIntervalCalc.Max() * timeSettingInMs : 0.0;
		averageDuration = notNullDuration.Count != 0 ? notNullDuration.Average() * timeSettingInMs : 0.0;
	}
}
