/*
 * Builds a PDF image report from the nodes selected in the file list and feeds the result back
 * into the application. GenerateImageReport wraps each selected non-group node in a report item
 * and proposes a file name from workflow options. It then shows the report dialog and, once the
 * user confirms with a non-blank path, assembles localized report options from the dialog's
 * answers. Generation runs through the report generator while a GenerateImageJob tracks progress.
 * Afterwards the output path is broadcast, recorded in workflow history and checked against the
 * browser size limit. Failures inside the flow are logged, mark the job as failed and show an
 * error dialog instead of propagating.
 */
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Arguments;
using INPUT.Lib.FileList;
using INPUT.Lib.Messages;
using INPUT.Models;
using INPUT.Pdf.ImageReports;
using INPUT.Properties;
using INPUT.Services.Workflows;
using INPUT.ViewModels;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using BaseInputNode = INPUT.ViewModels.Nodes.BaseInputNode;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace INPUT.Services;

/// <summary>
/// Stateless apart from its injected services, so each GenerateImageReport call works only with the
/// locals it creates.
/// </summary>
public class ImageReportService : IImageReportService
{
    private readonly IFileList _FileList;
    private readonly IFileLoader _FileLoader;
    private readonly IImageReportGenerator _ImageReportGenerator;
    private readonly ITempFileManager _TempFileManager;
    private readonly IBitmapService _BitmapService;
    private readonly IDialogService _DialogService;
    private readonly IMessenger _Messenger;
    private readonly ILocalizer _StringLocalizer;
    private readonly IDispatcher _Dispatcher;
    /// <summary>
    /// Handed to every report item rather than used directly, so report items can process PDF input
    /// nodes themselves.
    /// </summary>
    private readonly IPdfAttachmentOutputProcessor _PdfInputNodeProcessor;
    private readonly ILogger<ImageReportService> _Logger;
    /// <summary>
    /// Invoked once per report request, so each run gets its own progress item and state.
    /// </summary>
    private readonly Func<GenerateImageJob> _ProgressItemFactory;
    private readonly IOptionsMonitor<WorkflowOptions> _WorkflowOptions;
    private readonly IWorkflowHistory _WorkflowHistory;
    private readonly IProcessFileNameHelper _ProcessFileNameHelper;
    private IPdfService PdfService { get; }
    /// <summary>
    /// Takes the dialog settings (title, folder, file name) and returns the view model that later
    /// supplies the output path, case details and table-of-contents categories.
    /// </summary>
    private Func<DialogData, ImageReportDialogViewModel> ImageReportDialogFactory { get; }
    

    /// <summary>
    /// Every dependency is mandatory: a null argument throws ArgumentNullException naming that
    /// parameter, and no other work happens here.
    /// </summary>
    public ImageReportService(IFileList fileList, 
        IFileLoader fileLoader,
        IImageReportGenerator imageReportGenerator,
        ITempFileManager tempFileManager, 
        IBitmapService bitmapService,
        IDialogService dialogService, 
        IMessenger messenger, 
        ILocalizer stringLocalizer,
        IDispatcher dispatcher,
        IPdfAttachmentOutputProcessor pdfInputNodeProcessor,
        ILogger<ImageReportService> logger,
        IPdfService pdfService,
        Func<GenerateImageJob> progressItemFactory,
        Func<DialogData, ImageReportDialogViewModel> imageReportDialog,
        IOptionsMonitor<WorkflowOptions> workflowOptions,
        IWorkflowHistory workflowHistory,
        IProcessFileNameHelper processFileNameHelper)
    {
        _FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
        _FileLoader = fileLoader ?? throw new ArgumentNullException(nameof(fileLoader));
        _ImageReportGenerator = imageReportGenerator ?? throw new ArgumentNullException(nameof(imageReportGenerator));
        _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
        _BitmapService = bitmapService ?? throw new ArgumentNullException(nameof(bitmapService));
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        _PdfInputNodeProcessor = pdfInputNodeProcessor ?? throw new ArgumentNullException(nameof(pdfInputNodeProcessor));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        PdfService = pdfService ?? throw new ArgumentNullException(nameof(pdfService));
        _ProgressItemFactory = progressItemFactory ?? throw new ArgumentNullException(nameof(progressItemFactory));
        ImageReportDialogFactory = imageReportDialog ?? throw new ArgumentNullException(nameof(imageReportDialog));
        _WorkflowOptions = workflowOptions ?? throw new ArgumentNullException(nameof(workflowOptions));
        _WorkflowHistory = workflowHistory ?? throw new ArgumentNullException(nameof(workflowHistory));
        _ProcessFileNameHelper = processFileNameHelper ?? throw new ArgumentNullException(nameof(processFileNameHelper));
    }

    public async Task GenerateImageReport()
    {
        // Created before the try block so the catch can still mark it Failure. If the user cancels
        // the dialog, its state is never changed here.
        var progressItem = _ProgressItemFactory();
        try
        {
            
            List<ImageReportItemBase> imageReportItems = new();
            
            // Group nodes are removed first, then OfType keeps only BaseInputNode instances and
            // drops other node types. For example, a selection of two files and one group yields
            // two entries.
            var selectedNodes = _FileList.GetSelectedNodes()
                .Where(x => x is not FileGroupInputNode)
                .OfType<BaseInputNode>()
                .ToList();

            
            foreach (var inputNode in selectedNodes)
            {
                // Items are built before the dialog opens, so they exist even when the user later
                // cancels.
                imageReportItems.Add(new InvestigateImageReportItem(inputNode, _FileLoader, _TempFileManager, _BitmapService, _FileList, _StringLocalizer, _PdfInputNodeProcessor));
            }

            string? defaultFilename = null;
            // Only the first selected node's data feeds the name template. With a blank template
            // or an empty selection the name stays null.
            if(!string.IsNullOrWhiteSpace(_WorkflowOptions.CurrentValue.DefaultOutputFileName) && selectedNodes.Any())
                defaultFilename = _ProcessFileNameHelper.ProcessOutputFileName(selectedNodes.First().GetData(), _WorkflowOptions.CurrentValue.DefaultOutputFileName);

            // The with expression copies the shared DialogData.Pdf settings and overrides three of
            // them. When defaultFilename is null, interpolation inserts nothing, so the proposed
            // name starts with the dot before the localized suffix.
            var imageReportDialogViewModel = ImageReportDialogFactory(DialogData.Pdf with
            {
                Title = _StringLocalizer.GetString(LocalizationKey.ImageReportDialog_Title_Text),
                InitialDirectory = _WorkflowOptions.CurrentValue?.BestSaveDirectory(),
                FileName = $"{defaultFilename}.{_StringLocalizer.GetString(LocalizationKey.Export_ImageReport_Suffix_Text)}"
            });

            // Continues only when the dialog returns true; any other result skips generation and
            // leaves the job untouched.
            if (await _DialogService.ShowDialog(imageReportDialogViewModel))
            {
                var path = imageReportDialogViewModel.OutputPath();

                // IsNullOrWhiteSpace already covers the null and empty checks, so a path of only
                // spaces is rejected too.
                if (path is not null && path.Length > 0 && !string.IsNullOrWhiteSpace(path))
                {
                    progressItem.State = ProgressState.Processing;
                    // The logo is written as BMP into memory and copied out with ToArray. The
                    // stream is disposed when this block ends.
                    using var logoBytes = new MemoryStream();

                    Properties.Images.NorderioInvestigateLogo.Save(logoBytes, ImageFormat.Bmp);

                    // The header, table of contents, embedded attachments and metadata flags are
                    // fixed to true. Only case name, author and metadata categories come from the
                    // user's dialog input.
                    var imageReportOptions = new ImageReportOptions
                    {
                        PageNumberHeader = _StringLocalizer.GetString(LocalizationKey.ImageReport_TableOfContents_PageNumber_Text),
                        ExhibitReferenceHeader = _StringLocalizer.GetString(LocalizationKey.ImageReport_TableOfContents_ExhibitReference_Text),
                        ExhibitDescriptionHeader = _StringLocalizer.GetString(LocalizationKey.ImageReport_TableOfContents_ExhibitDescription_Text),
                        IncludeReportHeader = true,
                        CaseInfo = new CaseInfo()
                        {
                            CaseNameHeader = _StringLocalizer.GetString(LocalizationKey.ImageReport_CaseName_Text),
                            CreatedByHeader = _StringLocalizer.GetString(LocalizationKey.ImageReport_CreatedBy_Text),
                            CreatedOnHeader = _StringLocalizer.GetString(LocalizationKey.ImageReport_CreatedOn_Text),
                            NumberOfItemsHeader = _StringLocalizer.GetString(LocalizationKey.ImageReport_NumberOfItems_Text),
                            CaseName = imageReportDialogViewModel.CaseName,
                            CreatedBy = imageReportDialogViewModel.CreatedBy
                        },
                        IncludeTableOfContents = true,
                        AddEmbeddedAttachments = true,
                        LogoBytes = logoBytes.ToArray(),
                        AttachExhibitInfoToPdfMetadata = true,
                        MetadataCategories = imageReportDialogViewModel.TableOfContentsCategories.ToList()
                    };

                    var imageReportRequest = new ImageReportRequest(imageReportItems, imageReportOptions, path);
                    // The generator reports through progressItem while it runs. Because of
                    // ConfigureAwait(false), the remaining steps may continue on a thread other
                    // than the caller's.
                    await _ImageReportGenerator.GenerateReport(imageReportRequest, progressItem).ConfigureAwait(false);

                    // Sent only after generation finishes, so recipients receive a path to a
                    // completed file, tagged with the Reports output group.
                    _Messenger.Send(new SendOutputToInputFileGroupMessage(path, OutputGroup.Reports));

                    // The single generated path is stored as the event's only output.
                    _WorkflowHistory.Record(new SimpleHistoryEventMessage
                    {
                        Name = _StringLocalizer.GetString(LocalizationKey.ImageReport_HistoryMessageName),
                        Description = _StringLocalizer.GetString(LocalizationKey.ImageReport_HistoryMessageDescription),
                        Outputs = [path]
                    });

                    // Checked against the file already on disk. An oversized report only triggers
                    // a warning, and the job still ends as Success.
                    if (PdfService.IsFileSizeLargerThanBrowserLimit(new FileInfo(path)))
                    {
                        await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.ImageReport_Pdf_Size_Title_Text),
                            _StringLocalizer.GetString(LocalizationKey.ImageReport_Pdf_Size_Body_Text)).ConfigureAwait(false);
                    }
                    // Set only after the optional size warning has been awaited.
                    progressItem.State = ProgressState.Success;
                }
            }

            imageReportItems = null;
        }
        catch (Exception e)
        {
            // Every exception from the try block ends here, including a user-facing error with
            // three generic suggestions. Nothing is rethrown, so callers do not observe the
            // failure.
            _Logger.LogError(e, "Error occurred while generating image report");
            progressItem.State = ProgressState.Failure;
            await _DialogService.ShowErrorAsync(_StringLocalizer.GetString(LocalizationKey.ImageReport_Generate_Error_Title_Text), 
                _StringLocalizer.GetString(LocalizationKey.ImageReport_Generate_Error_Body_Text), _StringLocalizer.GetString(LocalizationKey.GenericReport_Failure_Suggestion1_Text), _StringLocalizer.GetString(LocalizationKey.GenericReport_Failure_Suggestion2_Text), _StringLocalizer.GetString(LocalizationKey.GenericReport_Failure_Suggestion3_Text)).ConfigureAwait(false); 
        }
    } //End GenerateImageReport()

    /// <summary>
    /// Progress entry whose Description text is derived from its current State each time it is
    /// read, so it changes as GenerateImageReport updates the state.
    /// </summary>
    public class GenerateImageJob : ProgressItem
    {
        private ILocalizer StringLocalizer { get; }

        public GenerateImageJob(ILocalizer stringLocalizer, IMessenger messenger) : base(messenger)
        {
            StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        }

        public override string Description 
        {
            get
            {
                // Only the four listed states have text; any other state, such as the one the job
                // starts in, yields an empty description.
                var state = State switch
                {
                    ProgressState.Processing => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Generating_ImageReport),
                    ProgressState.Success => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Generating_ImageReport_Success),
                    ProgressState.Failure => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Generating_ImageReport_Failure),
                    ProgressState.Cancelled => StringLocalizer.GetString(LocalizationKey.CommandHandlers_Generating_ImageReport_Cancelled),
                    _ => string.Empty
                };

                return state;
            }
        }
    }
}
