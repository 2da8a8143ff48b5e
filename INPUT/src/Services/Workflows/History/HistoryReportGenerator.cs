/*
 * Turns a list of workflow history events into a PDF report and saves it to a target file. Build
 * runs BuildImpl on a worker thread, which writes each event to a temporary PDF. For each event it
 * adds a title, the local time, and an outputs list. Events that have nodes also get a rendered
 * picture of their graph plus inputs and workflow sections. The picture is drawn on the UI
 * dispatcher by MakeImage, using an offscreen window. Afterwards Build may append a signature,
 * moves the temp file over the target, and announces the new report.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using INPUT.Lib.FileList;
using System.Windows;
using System.Globalization;
using System.Windows.Media.Imaging;
using INPUT.ViewModels.Workflows;
using INPUT.Pdf;
using INPUT.Views.Workflows;
using INPUT.Lib.Extensions;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Messages;
using INPUT.ViewModels.Nodes;
using INPUT.Interfaces;
using Microsoft.Extensions.Logging;
using INPUT.Properties;
using INPUT.Lib.Settings;
using ControlzEx.Theming;
using Window = System.Windows.Window;

namespace INPUT.Services.Workflows.History;

/// <summary>
/// Each dependency is stored once in the read-only properties below. Null checks make a missing
/// service fail at construction rather than partway through a report.
/// </summary>
public class HistoryReportGenerator(ILocalizer stringLocalizer, IDispatcher dispatcher, IMessenger messenger, IServiceProvider serviceProvider, ITempFileManager tempFileManager, IPdfService pdfService, Func<HistoryNodeDescriptor> descriptor, ILogger<HistoryReportGenerator> logger, Func<HistoryReportImageViewModel> historyReportImageViewModelFactory) : IHistoryReportGenerator
{
    private ILocalizer Loc { get; } = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
    private IDispatcher Dispatcher { get; } = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
    private IMessenger Messenger { get; } = messenger ?? throw new ArgumentNullException(nameof(messenger));
    private IServiceProvider ServiceProvider { get; } = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
    private ITempFileManager TempFileManager { get; } = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));

    private IPdfService PdfService { get; } = pdfService ?? throw new ArgumentNullException(nameof(pdfService));
    private Func<HistoryNodeDescriptor> Descriptor { get; } = descriptor ?? throw new ArgumentNullException(nameof(descriptor));
    private ILogger<HistoryReportGenerator> Logger { get; } = logger ?? throw new ArgumentNullException(nameof(logger));
    private Func<HistoryReportImageViewModel> HistoryReportImageViewModelFactory { get; } = historyReportImageViewModelFactory;

    /// <summary>
    /// Converts a UTC or unspecified-kind time into the given zone, formats it with the current
    /// culture, and appends the zone's name. For a zone at UTC+1 outside daylight time, the clock
    /// reads one hour later than UTC and is followed by StandardName.
    /// </summary>
    public static string Date(DateTime created, TimeZoneInfo timeZone)
    {
        var builder = new System.Text.StringBuilder();

        var timeAtZone = TimeZoneInfo.ConvertTimeFromUtc(created, timeZone);
        builder.Append(timeAtZone.ToString("yyyy/MM/dd HH:mm", CultureInfo.CurrentCulture));
        builder.Append(' ');

        // Daylight saving is tested on the converted local time, not the UTC input, so the chosen
        // name matches the clock that was printed.
        builder.Append(timeZone switch
        {
            { SupportsDaylightSavingTime: true } when timeZone.IsDaylightSavingTime(timeAtZone) => timeZone.DaylightName,
            _ => timeZone.StandardName,
        });

        return builder.ToString();
    }

    /// <summary>
    /// Must run on the UI thread, because it creates and shows a WPF window. The semaphore starts
    /// at zero and is released once the window has rendered its content.
    /// </summary>
    internal static async Task<Memory<byte>> MakeImage(HistoryReportImageViewModel viewModel)
    {
        var mre = new SemaphoreSlim(0, 1);
        HistoryDesigner control;
        RenderTargetBitmap renderBitmap;

        //Because RenderTargetBitmap.ActualWidth and ControlCanvas.ActualWidth
        //will be zero if not displayed or passed through a dispatch event cycle,
        //this needs to "render" on this thread until then because the
        //dispatch cycle depends on the image generation

        control = new HistoryDesigner();
        ThemeManager.Current.ChangeTheme(control, AppTheme.Light);

        // Placing the window at twice the farthest screen edge keeps it off every monitor. It is
        // also kept out of the taskbar and never takes focus.
        var window = new Window
        {
            WindowState = WindowState.Normal,
            Top = System.Windows.Forms.Screen.AllScreens.Max(x => x.Bounds.Bottom) * 2,
            Left = System.Windows.Forms.Screen.AllScreens.Max(x => x.Bounds.Right) * 2,
            WindowStartupLocation = WindowStartupLocation.Manual,
            SizeToContent = SizeToContent.WidthAndHeight,
            WindowStyle = WindowStyle.None,
            ShowInTaskbar = false,
            ShowActivated = false,
            Content = control,
        };

        // Subscribing before Show ensures the first ContentRendered event cannot be missed.
        window.ContentRendered += (sender, e) => mre.Release();
        window.Show();
        window.DataContext = viewModel;

        // ConfigureAwait(true) resumes on the UI thread, which the layout and rendering calls
        // below require.
        await mre.WaitAsync().ConfigureAwait(true);

        // The layout passes around SizeToFit make sure the size read next reflects the fitted
        // control.
        window.UpdateLayout();
        control.SizeToFit();
        window.UpdateLayout();

        var dpi = Interfaces.Dpi.Current;

        // Pixel size is scaled from 96 units per inch. For example, at 144 DPI a control 800 units
        // wide becomes a bitmap 1200 pixels wide.
        renderBitmap = new RenderTargetBitmap(
            (int)(control.Width * (dpi.X / 96.0d)),
            (int)(control.ActualHeight * (dpi.Y / 96.0d)),
            dpi.X,
            dpi.Y,
            System.Windows.Media.PixelFormats.Pbgra32);

        // Rendering at Render priority lets pending layout work finish before the control is
        // drawn.
        control.Dispatcher.Invoke(() => renderBitmap.Render(control), System.Windows.Threading.DispatcherPriority.Render);

        var bytes = new System.IO.MemoryStream();

        // The bitmap is encoded as BMP, and its bytes are copied into an array that becomes the
        // returned memory.
        var image = new BmpBitmapEncoder();
        image.Frames.Add(BitmapFrame.Create(renderBitmap));
        image.Save(bytes);

        window.Close();

        return bytes.ToArray();
    }

    /// <summary>
    /// If building fails, BuildImpl returns no file, so nothing is moved or sent and no exception
    /// reaches the caller. Null arguments are the exception: they throw from BuildImpl before its
    /// try block.
    /// </summary>
    public async Task Build(IReadOnlyList<HistoryEvent> events, System.IO.FileInfo file, bool includeSignature, IProgress<int>? progress)
    {
        var (tempFile, result) = await Task.Run(async () => await this.BuildImpl(events, file, progress)).ConfigureAwait(false);

        if (tempFile is not null and { Exists: true })
        {
            // result is non-null whenever tempFile is, since BuildImpl returns both together.
            if (includeSignature)
                await this.PdfService.AppendSignature(tempFile, result!).ConfigureAwait(false);

            // The overwrite flag replaces any existing file at the target path.
            tempFile.MoveTo(file.FullName, true);
            this.Messenger.Send(new SendOutputToInputFileGroupMessage(file.FullName, OutputGroup.Reports));
        }
    }

    /// <summary>
    /// Returns the finished temporary file with its export result, or a pair of nulls after a
    /// failure. On failure the temporary file is deleted and the error is logged.
    /// </summary>
    private async Task<(System.IO.FileInfo? file, PdfExportResult? result)> BuildImpl(IReadOnlyList<HistoryEvent> events, System.IO.FileInfo file, IProgress<int>? progress)
    {
        ArgumentNullException.ThrowIfNull(events, nameof(events));
        ArgumentNullException.ThrowIfNull(file, nameof(file));
        var tempFile = new System.IO.DirectoryInfo(TempFileManager.GetTempDirectory()).NewRandomFile();

        try
        {
            var configuration = new PdfDocumentConfiguration { Header = Loc.GetString(LocalizationKey.WorkflowHistory_Report_Header_Text).ToUpper(CultureInfo.CurrentCulture) };

            // The return expression runs before these using declarations dispose, so the result is
            // read from a manager that is still open.
            using var stream = tempFile.Create();
            using var manager = new PdfExportManager(configuration, stream);

            // The first event uses the document's initial page; each later event starts a new
            // page.
            var newPage = true;
            var eventCount = events.Count;
            var eventCurrent = 0;

            foreach (var current in events)
            {
                if (!newPage) manager.NewPage();
                newPage = false;

                manager.Add(new PdfParagraphElement(current.Name, PdfFontStyle.Title) { SpacingAfter = 4 });
                manager.Add(new PdfParagraphElement(HistoryReportGenerator.Date(current.Created, TimeZoneInfo.Local), PdfFontStyle.Secondary) { SpacingAfter = 8 });

                var viewModel = HistoryReportImageViewModelFactory();
                var nodeDescriptor = Descriptor();

                // The image, inputs and workflow sections appear only for events with at least one
                // node. The outputs section is always written.
                if (current is not null && current.Nodes is not null and { Count: > 0 })
                {
                    viewModel.Event = current;
                    await this.AddImage(manager, viewModel).ConfigureAwait(false);

                    manager.Add(PdfParagraphElement.Subtitle(Loc.GetString(LocalizationKey.WorkflowHistory_Report_InputsSection_Text)));
                    nodeDescriptor.DescribeInputs(viewModel).ForEach(manager.Add);

                    manager.Add(PdfParagraphElement.Subtitle(Loc.GetString(LocalizationKey.WorkflowHistory_Report_WorkflowSection_Text)));
                    // Only middle and output nodes are listed, in reverse of their order in the
                    // view model, as a numbered list.
                    manager.Add(new PdfListElement(viewModel.Nodes.Where(n => n is IMiddleNode or IOutputNode).Select(nodeDescriptor.AsElement).Reverse()) { Ordered = true });
                }

                manager.Add(PdfParagraphElement.Subtitle(Loc.GetString(LocalizationKey.WorkflowHistory_Report_OutputsSection_Text)));
                manager.Add(new PdfListElement(current.Outputs.Select(x => (PdfElementBase)new PdfParagraphElement(nodeDescriptor.DescribeFile(x)) { SpacingAfter = 4 })));

                // Integer percentages: with three events the reports are 33, 66 and 100. With no
                // events the loop never runs, so there is no division by zero.
                progress?.Report(++eventCurrent * 100 / eventCount);
            }

            return (tempFile, manager.GetPdfExportResult());
        }
        catch (Exception ex)
        {
            tempFile.Delete();
            Logger.LogError(ex, "Failed to build history report");
        }

        return (null, null);
    }

    /// <summary>
    /// MakeImage runs through the dispatcher on the UI thread. The resulting bitmap is placed in a
    /// one-column table spanning the full page width.
    /// </summary>
    private async Task AddImage(PdfExportManager pdf, HistoryReportImageViewModel viewModel)
    {
        var image = await Dispatcher.InvokeAsync(() => HistoryReportGenerator.MakeImage(viewModel)).ConfigureAwait(false);

        pdf.Add(new PdfTable(1)
        {
            SpacingBefore = 8,
            WidthPercentage = 100,
            Cells =
            {
                new PdfImage { Bitmap = image }
            },
        });
    }
}
