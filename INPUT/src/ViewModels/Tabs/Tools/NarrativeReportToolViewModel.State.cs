/*
 * Holds the state of the narrative report tool: the open report node, the injected services, and
 * bindable settings for drawing shapes, arrows, fonts and the diagram surface. Most fields are
 * source-generated observable properties, so views bind to them and get change notification. The
 * constructor null-checks its dependencies, picks default fonts and font size, registers for
 * messenger traffic, watches the shape selection and deploys default templates. Clear empties the
 * diagram and then drops the report through the dispatcher, which takes the view back to its start
 * menu.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Common.Telemetry;
using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Services.Workflows;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Telerik.Windows.Controls.RichTextBoxUI;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Layout;

using Color = System.Windows.Media.Color;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class NarrativeReportToolViewModel : ObservableRecipient, IRecipient<InputRemovedMessage>, IRecipient<NewProjectMessage>, IRecipient<RemoveAppendPdfItemMessage>
{
    #region Members

    /// <summary>
    /// The report being edited. Null means no report is open; RestoreToMainMenu relies on this.
    /// </summary>
    [ObservableProperty]
    private NarrativeReportNode _Report;

    private readonly IBitmapService _BitmapService;
    private readonly IServiceProvider _ServiceProvider;
    private readonly IDialogService _DialogService;
    private readonly ITempFileManager _TempFileManager;
    private readonly IFileList _FileList;
    private readonly ILocalizer _StringLocalizer;
    private readonly ITelemetry _Telemetry;
    private readonly IPdfService _PdfService;
    private readonly IDispatcher _Dispatcher;
    private readonly IOptionsMonitor<WorkflowOptions> _WorkflowOptions;
    private readonly IPdfAttachmentOutputProcessor _PdfInputNodeProcessor;
    private readonly Func<CancellationManager, GeneratePdfJob> _GeneratePdfJobFactory;
    private readonly Func<IReadOnlyList<INodeData>, DialogData, PdfFileNodeOutputViewModel> _PdfOutputDialogFactory;
    private readonly IPlayButtonOverlayService _PlayButtonOverlayService;
    private readonly IDiagramToolboxService _ToolboxService;
    private readonly IImageContextMenuService _ImageContextMenuService;
    private readonly IWorkflowHistory _WorkflowHistory;

    /// <summary>
    /// Setting this also makes RefreshThumbnailsCommand re-check whether it can execute, so bound
    /// buttons enable or disable with it.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RefreshThumbnailsCommand))]
    private bool _ShouldRefreshThumbnails;

    [ObservableProperty]
    private bool _IsDrawing;

    [ObservableProperty]
    private CapType _ArrowSourceCapType;

    [ObservableProperty]
    private bool _SynchronizeArrowSizes;

    [ObservableProperty]
    private bool _MoreShapesChecked;

    [ObservableProperty]
    private SolidColorBrush _Foreground;

    [ObservableProperty]
    private bool _DefaultShapeBold;

    [ObservableProperty]
    private bool _Bold;

    [ObservableProperty]
    private bool _DefaultShapeItalics;

    [ObservableProperty]
    private bool _Italics;

    [ObservableProperty]
    private bool _FontShapeFamilyForGroupIsValid;

    [ObservableProperty]
    private bool _FontShapeSizeForGroupIsValid;

    /// <summary>
    /// A plain int, not an observable property, so changing it raises no binding notification.
    /// </summary>
    private int _GeneratingThumbnails;

    [ObservableProperty]
    private bool _PdfGenerationInProgress;

    #region Diagram 

    [ObservableProperty]
    private bool _IsDiagramHitTestVisible;

    [ObservableProperty]
    private bool _ShapesLayerVisible;

    [ObservableProperty]
    private Thickness _DiagramMargin;

    /// <summary>
    /// A change here also raises change notification for ConnectorSelected, so anything derived
    /// from the selection refreshes with it.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ConnectorSelected))]
    private object? _SelectedShape;

    [ObservableProperty]
    private double _ScrollViewerVerticalOffset;

    /// <summary>
    /// A plain flag with no change notification; the view is not told when it flips.
    /// </summary>
    private bool _IsAutomaticScroll;

    [ObservableProperty]
    private int _SelectedThumbnailIndex;

    [ObservableProperty]
    private double _DiagramWidth;

    [ObservableProperty]
    private double _DiagramHeight;

    /// <summary>
    /// Starts false, while _ImageSizeIsSmaller starts true.
    /// </summary>
    private bool _ImageSizeIsDefault;

    private const int ImageSpacing = 48;
    /// <summary>
    /// Used together with _LastDropTime, which holds the time of the previous drop.
    /// </summary>
    private const int MinimumDropIntervalSeconds = 1;

    #endregion

    /// <summary>
    /// A plain auto-property; setting it raises no PropertyChanged.
    /// </summary>
    public bool DocumentContentChanged { get; set; }

    private ILogger<NarrativeReportToolViewModel> Logger { get; }

    public TemplateManager TemplateManager { get; }

    public IList<LinkedItem> LinkedItems { get; } = new List<LinkedItem>();

    /// <summary>
    /// Created with a null constructor argument.
    /// </summary>
    public ConcurrentCollection<PdfThumbnail> PdfThumbnails { get; } = new(null);

    /// <summary>
    /// Arrow caps default to 12 on both ends, and the target end defaults to a filled arrow.
    /// </summary>
    [ObservableProperty]
    private double _ArrowSourceCapSize = 12d;

    [ObservableProperty]
    private double _ArrowTargetCapSize = 12d;

    [ObservableProperty]
    private CapType _ArrowTargetCapType = CapType.Arrow1Filled;

    /// <summary>
    /// These brushes are created once per view model instance, with defaults of a transparent shape
    /// fill, red arrows and borders, and a white page.
    /// </summary>
    [ObservableProperty]
    private SolidColorBrush _ShapeBackgroundBrush = new(Colors.Transparent);

    [ObservableProperty]
    private SolidColorBrush _ArrowBackgroundBrush = new(Colors.Red);

    [ObservableProperty]
    private SolidColorBrush _ArrowBorderBrush = new(Colors.Red);

    [ObservableProperty]
    private SolidColorBrush _ShapeBorderBrush = new(Colors.Red);

    [ObservableProperty]
    private SolidColorBrush _PageBackground = new(Colors.White);

    [ObservableProperty]
    private SolidColorBrush _DefaultShapeForeground = new(Colors.Black);

    /// <summary>
    /// Filled once, at construction, from the fonts a new FontFamiliesProvider reports as
    /// registered. The constructor looks up its default font in this list.
    /// </summary>
    public ObservableCollection<FontFamilyInfo> MyRegisteredFonts { get; } = new(new FontFamiliesProvider().RegisteredFonts);

    /// <summary>
    /// The shape font size and the default shape font size start at the same value.
    /// </summary>
    [ObservableProperty]
    private double _ShapeFontSize = 14.67;

    [ObservableProperty]
    private double _DefaultShapeFontSize = 14.67;

    [ObservableProperty]
    private FontFamily _ShapeFontFamily;

    [ObservableProperty]
    private FontFamily _FontFamily;

    [ObservableProperty]
    private FontFamily _DefaultShapeFontFamily;

    [ObservableProperty]
    private FontSize _SelectedFontSize;

    [ObservableProperty]
    private double _FontSize;

    /// <summary>
    /// Nullable backing store for the FontSizes property, which the constructor reads when it picks
    /// the starting font size.
    /// </summary>
    private ObservableCollection<FontSize>? _FontSizes;

    [ObservableProperty]
    private SolidColorBrush _ShapeBackground = new(Colors.White);

    [ObservableProperty]
    private double _DocumentOpacity = 1d;

    /// <summary>
    /// Selection changes are handled in SelectedShapesAndConnections_CollectionChanged, which the
    /// constructor subscribes.
    /// </summary>
    public ObservableCollection<object> SelectedShapesAndConnections { get; } = new();

    [ObservableProperty]
    private double _ShapeBorderWidth = 3d;

    /// <summary>
    /// Arrow and shape colors default to red, and the shape fill to transparent. These match the
    /// brush defaults above.
    /// </summary>
    [ObservableProperty]
    private Color _ArrowBorderColor = Colors.Red;

    [ObservableProperty]
    private Color _ArrowBackgroundColor = Colors.Red;

    [ObservableProperty]
    private Color _ShapeBorderColor = Colors.Red;

    [ObservableProperty]
    private Color _ShapeBackgroundColor = Colors.Transparent;

    [ObservableProperty]
    private double _ArrowLineThickness = 2d;

    private bool _ImageSizeIsSmaller = true;
    /// <summary>
    /// Starts at DateTime.MinValue, so the time since it is as large as DateTime can hold until a
    /// real drop time is stored.
    /// </summary>
    private DateTime _LastDropTime = DateTime.MinValue;

    #endregion

    /// <summary>
    /// Only deploymentManager is used without a null check. messenger goes to the
    /// ObservableRecipient base, which the Messenger property reads later.
    /// </summary>
    public NarrativeReportToolViewModel(
        IServiceProvider serviceProvider,
        IDialogService dialogService,
        ITempFileManager tempFileManager,
        IFileList fileList,
        IBitmapService bitmapService,
        ILocalizer stringLocalizer,
        ITelemetry telemetry,
        IDeploymentManager deploymentManager,
        IPdfService pdfService,
        ILogger<NarrativeReportToolViewModel> logger,
        IDispatcher dispatcher,
        TemplateManager templateManager,
        IMessenger messenger,
        IPdfAttachmentOutputProcessor pdfInputNodeProcessor,
        Func<CancellationManager, GeneratePdfJob> generatePdfJobFactory,
        Func<IReadOnlyList<INodeData>, DialogData, PdfFileNodeOutputViewModel> pdfOutputDialog,
        IDiagramToolboxService toolboxService,
        IImageContextMenuService imageContextMenuService,
        IPlayButtonOverlayService playButtonOverlayService,
        IOptionsMonitor<WorkflowOptions> workflowOptions,
        IWorkflowHistory workflowHistory)
        : base(messenger)
    {
        // Each guarded dependency throws ArgumentNullException naming the parameter when it is
        // null.
        _ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
        _FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
        _BitmapService = bitmapService ?? throw new ArgumentNullException(nameof(bitmapService));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _Telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));
        _PdfService = pdfService ?? throw new ArgumentNullException(nameof(pdfService));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        TemplateManager = templateManager ?? throw new ArgumentNullException(nameof(templateManager));
        _PdfInputNodeProcessor = pdfInputNodeProcessor ?? throw new ArgumentNullException(nameof(pdfInputNodeProcessor));
        _GeneratePdfJobFactory = generatePdfJobFactory ?? throw new ArgumentNullException(nameof(generatePdfJobFactory));
        _PdfOutputDialogFactory = pdfOutputDialog ?? throw new ArgumentNullException(nameof(pdfOutputDialog));
        _ToolboxService = toolboxService ?? throw new ArgumentNullException(nameof(toolboxService));
        _ImageContextMenuService = imageContextMenuService ?? throw new ArgumentNullException(nameof(imageContextMenuService));
        _PlayButtonOverlayService = playButtonOverlayService ?? throw new ArgumentNullException(nameof(playButtonOverlayService));

        // Single throws InvalidOperationException if no registered font, or more than one, has
        // this display name, so construction fails. The match is wrapped in a new FontFamilyInfo
        // with a null second argument.
        ShapeFontFamily = new FontFamilyInfo(MyRegisteredFonts.Single(x => x.DisplayName == "DEFAULT_FONT_DISPLAY_NAME"), null);
        // The shape, text and default shape font families all start as the same FontFamilyInfo
        // instance.
        FontFamily = ShapeFontFamily;
        DefaultShapeFontFamily = ShapeFontFamily;

        // Registers this instance for every IRecipient interface it implements:
        // InputRemovedMessage, NewProjectMessage and RemoveAppendPdfItemMessage. Messages can
        // arrive before the constructor finishes.
        Messenger.RegisterAll(this);

        // The handler is attached after the font defaults are set, so setting those defaults does
        // not trigger it.
        SelectedShapesAndConnections.CollectionChanged += SelectedShapesAndConnections_CollectionChanged;

        // As with the font family, Single throws if FontSizes holds no entry of size 11, or more
        // than one.
        SelectedFontSize = FontSizes.Single(x => x.Size == 11);

        // Deploys the default templates on every construction of this view model.
        deploymentManager.DeployDefaultTemplates();

        _WorkflowOptions = workflowOptions ?? throw new ArgumentNullException(nameof(workflowOptions));
        _WorkflowHistory = workflowHistory ?? throw new ArgumentNullException(nameof(workflowHistory));
    }

    #region load templates
    /// <summary>
    /// Clears the diagram contents first, then resets the report on the dispatcher. If
    /// DocumentManager is null, the clear step is skipped but the report is still reset.
    /// </summary>
    public void Clear()
    {
        DocumentManager?.ClearDiagramItems();
        // Setting Report raises property change notification that the view observes, so the change
        // goes through the dispatcher.
        _Dispatcher.Invoke(() => RestoreToMainMenu());
    }

    /// <summary>
    /// With no report open the view shows its start menu (the ribbon backstage).
    /// </summary>
    private void RestoreToMainMenu() => Report = null;
    #endregion
}
