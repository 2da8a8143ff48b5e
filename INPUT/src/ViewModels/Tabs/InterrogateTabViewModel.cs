/*
 * View model for the interrogate tab, built on the shared playback base, which connects the video
 * player, the subclip command, the transcript view and the application messenger. The constructor
 * checks every dependency it keeps, then attaches handlers to the player's position and property
 * events and registers the instance with the messenger for each message type it implements. When
 * the current file node changes, the base hooks run first, then metadata handlers are moved to the
 * new node, references are reloaded, the transcript is pointed at the node and the evidence
 * properties are re-announced. DisposeOwnedResources detaches those same handlers and
 * registrations before handing off to the base disposal.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using System.Windows.Threading;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.Common.Telemetry;
using INPUT.Converters;
using INPUT.Execution;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Utilities;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;
using INPUT.ViewModels.Playlists;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Transcripts;
using INPUT.Views.Interrogate;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace INPUT.ViewModels.Tabs;

[Description("Interrogate")]
public partial class InterrogateTabViewModel:
    PlaybackViewModelBase,
    IDisposable,
    IRecipient<RequestInterrogateMessage>,
    IRecipient<HotKeyClickedMessage>,
    IRecipient<InterrogatedFileRemovedMessage>,
    IRecipient<NodeSettingsUpdated>,
    IRecipient<ReloadMetadataMessage>,
    IRecipient<ApplicationShutDownMessage>,
    IRecipient<InputRemovedMessage>,
    IRecipient<ExportMetadataMessage>,
    IRecipient<RequestTabChangeMessage>,
    IRecipient<ProjectSettingsChangedMessage>,
    IRecipient<SeekToPositionMessage>,
    IRecipient<InterrogateListContextChanged>,
    IRecipient<ProjectLoadedMessage>,
    IWaveformPlayer
{
    private readonly IFeatureToggle _FeatureToggle;
    private readonly ITelemetry _Telemetry;
    private readonly IServiceProvider _ServiceProvider;
    private readonly IDelayedActionFactory _DelayedActionFactory;
    private readonly IFileDateTimeFinder _FileDateTimeFinder;

    /// <summary>
    /// Option monitors rather than fixed snapshots, so reading their CurrentValue picks up settings
    /// changed while the tab stays open.
    /// </summary>
    private readonly IOptionsMonitor<InterrogateSettings> _InterrogateSettings;
    private readonly IOptionsMonitor<LastAgencyOptions> _LastAgency;
    private readonly IOptionsMonitor<GeneralAppSettings> _AppSettings;
    private readonly IWriteableOptions<INPUT.Services.Workflows.WorkflowOptions> _WorkflowOptions;

    /// <summary>
    /// The current file list insertion context
    /// </summary>
    [ObservableProperty] private FileListTab _ListContext;

    private readonly INPUT.Execution.IMetadataService _MetadataService;
    private readonly ITaskRunner _TaskRunner;
    private readonly Func<CancellationManager, ExportMetadataJob> _ExportMetadataJobFactory;
    private readonly Func<CancellationManager, SaveFrameAnalysisJob> _SaveFrameAnalysisJobFactory;
    private readonly Func<IReadOnlyList<INodeData>, DialogData, PdfFileNodeOutputViewModel> _PdfOutputDialogFactory;

    /// <summary>
    /// Backing field for SetMarksDelay, left null until that property is first read and then reused
    /// for the life of the tab.
    /// </summary>
    private IDelayedAction? _SetMarksDelay;
    /// <summary>
    /// Set to true only in DisposeOwnedResources, after the event handlers and messenger
    /// registrations are removed.
    /// </summary>
    private bool _Disposed;
    private double? _Duration;

    [ObservableProperty]
    private OffsetDateTimeViewModel _OffsetViewModel;

    [ObservableProperty]
    private TimestampedGpsLocation? _CurrentGpsLocation;

    [ObservableProperty]
    private BaseInputNode? _ReferenceContextNode;

    private readonly IInterrogateTabToolExecutionService _InterrogateTabToolExecutionService;

    [ObservableProperty] private bool _IndexWarning;

    [ObservableProperty] private ISubclipNode? _FocusedSubclip;

    /// <summary>
    /// Gets or sets the subclip information.
    /// </summary>
    [ObservableProperty]
    private Lib.Models.Subclip? _Subclip;

    private ILogger<InterrogateTabViewModel> Logger { get; }

    public TranscriptViewModel TranscriptViewModel { get; }

    private DirectoryInfo CaptureDirectory { get; set; } = default!;

    private RequestInterrogateMessage? _LastInterrogateMessage;
    private readonly ITimeZoneProvider _TimeZoneProvider;
    private readonly ITempFileManager _TempFileManager;
    private readonly Playlists.IPlaylists? _Playlists;

    [ObservableProperty] private TimeSpan? _ResumeMark;

    private bool _IsProgressIndicatorVisible;
    private double? _ForcePosition;

    [ObservableProperty] private double _RangeStart;

    [ObservableProperty] private double _RangeEnd;

    /// <summary>
    /// Label of the subclip button: "New" until the subclip has content, then "Edit".
    /// </summary>
    [ObservableProperty] private string _SubclipEditButtonText = "New";

    /// <summary>
    /// A factory rather than a single instance, so each call yields its own file list view.
    /// </summary>
    private Func<IFileListView> FileListViewFactory { get; }

    public Func<MapCaptureDialogViewModel> MapCaptureDialogViewModelFactory { get; }

    /// <summary>
    /// Computed on every read from the base streaming flag, so it is false while the current video
    /// file is being streamed and true otherwise.
    /// </summary>
    public bool CanOpenNavigationFlyout => !IsCurrentVideoFileStreaming;

    /// <summary>
    /// Backed by a fixed-size array, so the list holds exactly these four tools and calling Add or
    /// Remove through IList throws NotSupportedException.
    /// </summary>
    public IList<InterrogateTool> MediaTools { get; } = new[]
    {
        InterrogateTool.MediaInfo,
        InterrogateTool.GraphStudio,
        InterrogateTool.Hex,
        InterrogateTool.HexCurrent,
    };

    /// <summary>
    /// Runs before the current node is replaced: the base hook goes first, then
    /// RegisterMetadataUpdateHandlers is given the outgoing node first and the incoming node
    /// second.
    /// </summary>
    protected override void OnCurrentFileNodeChangingCore(BaseInputNode? value, BaseInputNode currentFile)
    {
        base.OnCurrentFileNodeChangingCore(value, currentFile);
        RegisterMetadataUpdateHandlers(currentFile, value);
    }

    /// <summary>
    /// Runs after the current node has been replaced; the base hook runs first so that anything it
    /// updates is already in place before references and the transcript are refreshed.
    /// </summary>
    protected override void OnCurrentFileNodeChangedCore(BaseInputNode? value, BaseInputNode? currentFile)
    {
        base.OnCurrentFileNodeChangedCore(value, currentFile);

        // Whenever the current node changes, we need to potentially reload the references
        // and update the transcript view model.
        ReloadReferences();

        // Whether a new subclip can be made depends on the node, so CanExecuteChanged is raised
        // through the dispatcher; this also runs SetButtonTextForSubclip, which re-labels the
        // button.
        HandleNewSubclipCommand.DispatchCanExecuteChanged(Dispatcher);

        TranscriptViewModel.CurrentNode = value;

        // SelectedEvidence and SelectedEvidenceTitle have no backing fields and only read
        // CurrentFileNode, so bindings learn of a new value only from these explicit
        // notifications.
        OnPropertyChanged(nameof(SelectedEvidence));
        OnPropertyChanged(nameof(SelectedEvidenceTitle));
    }
    
    /// <summary>
    /// Gets the delayed action used for setting marks.
    /// </summary>
    private IDelayedAction SetMarksDelay => _SetMarksDelay
        ??= _DelayedActionFactory.CreateDelayedAction(SetMarksDelayed, TimeSpan.FromMilliseconds(250));

    /// <summary>
    /// The field is readonly, so this one collection instance is kept for the life of the tab and
    /// only its contents change.
    /// </summary>
    private readonly ObservableCollection<BaseInputNode> _References = new ();
    private readonly object _ReferencesLock = new ();

    [ObservableProperty] private string _FrameTimestamp = string.Empty;

    /// <summary>
    /// Initial and maximum count of one, so at most one caller holds it at a time, making it an
    /// async-capable mutual exclusion.
    /// </summary>
    private readonly SemaphoreSlim _PlaySemaphore = new (1, 1);
    private readonly CancellationManager _PlayCancellation = new ();

    /// <summary>
    /// Assigned once in the constructor to a RelayCommand that runs OnNavigationButtonClick.
    /// </summary>
    public ICommand NavigationButtonCommand { get; }

    /// <summary>
    /// The evidence item (file node) shown in the tab.
    /// </summary>
    public BaseInputNode? SelectedEvidence => CurrentFileNode;

    /// <summary>
    /// Name of the evidence item shown, used in the metadata window title.
    /// </summary>
    public string? SelectedEvidenceTitle => CurrentFileNode?.Name;

    /// <summary>
    /// Every dependency stored in this class is null-checked, throwing ArgumentNullException with
    /// the parameter name; the arguments passed on to the base are handed over here unchecked.
    /// </summary>
    public InterrogateTabViewModel(
        IDialogService dialogService,
        IBitmapService bitmapService,
        IFileList fileList,
        Playlists.IPlaylists playlists,
        IFileLoader fileLoader,
        IIndexService indexService,
        IFeatureToggle featureToggle,
        ILocalizer stringLocalizer,
        ITelemetry telemetry,
        IMessenger messenger,
        ITaskRunner taskRunner,
        IDispatcher dispatcher,
        IFrameStepper frameStepper,
        IInterrogateTabToolExecutionService interrogateTabToolExecutionService,
        IIndexMemoryManager indexMemoryManager,
        IMetadataLoader metadataDataLoader,
        INPUT.Execution.IMetadataService metadataService,
        ISnapToResolver snapToResolver,
        IServiceProvider serviceProvider,
        IDelayedActionFactory delayedActionFactory,
        IFileDateTimeFinder fileDateTimeFinder,
        IOptionsMonitor<InterrogateSettings> interrogateSettings,
        IOptionsMonitor<LastAgencyOptions> lastAgency,
        IOptionsMonitor<GeneralAppSettings> appSettings,
        IWriteableOptions<Services.Workflows.WorkflowOptions> workflowOptions,
        ILogger<InterrogateTabViewModel> logger,
        VideoPlayerViewModel videoPlayerViewModel,
        TranscriptViewModel transcriptViewModel,
        ITimeZoneProvider timeZoneProvider,
        ITempFileManager tempFileManager,
        Func<CancellationManager, ExportMetadataJob> exportMetadataJobFactory,
        Func<CancellationManager, SaveFrameAnalysisJob> saveFrameAnalysisJobFactory,
        Func<IReadOnlyList<INodeData>, DialogData, PdfFileNodeOutputViewModel> pdfOutputDialog,
        Func<IFileListView> fileListViewFactory,
        Func<MapCaptureDialogViewModel> mapCaptureDialogViewModelFactory)
        : base(
            messenger,
            bitmapService,
            videoPlayerViewModel,
            snapToResolver,
            frameStepper,
            dispatcher,
            logger,
            fileList,
            indexService,
            fileLoader,
            stringLocalizer,
            dialogService,
            metadataDataLoader,
            indexMemoryManager,
            appSettings,
            telemetry)
    {
        _FeatureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
        _Telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));
        _ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        _DelayedActionFactory = delayedActionFactory ?? throw new ArgumentNullException(nameof(delayedActionFactory));
        _InterrogateSettings = interrogateSettings ?? throw new ArgumentNullException(nameof(interrogateSettings));
        _LastAgency = lastAgency ?? throw new ArgumentNullException(nameof(lastAgency));
        _AppSettings = appSettings ?? throw new ArgumentNullException(nameof(appSettings));
        _WorkflowOptions = workflowOptions ?? throw new ArgumentNullException(nameof(workflowOptions));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        TranscriptViewModel = transcriptViewModel ?? throw new ArgumentNullException(nameof(transcriptViewModel));
        _TaskRunner = taskRunner ?? throw new ArgumentNullException(nameof(taskRunner));
        _InterrogateTabToolExecutionService =
            interrogateTabToolExecutionService
                ?? throw new ArgumentNullException(nameof(interrogateTabToolExecutionService));

        _TimeZoneProvider = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));
        _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));

        _ExportMetadataJobFactory =
            exportMetadataJobFactory ?? throw new ArgumentNullException(nameof(exportMetadataJobFactory));
        _SaveFrameAnalysisJobFactory =
            saveFrameAnalysisJobFactory ?? throw new ArgumentNullException(nameof(saveFrameAnalysisJobFactory));
        _PdfOutputDialogFactory = pdfOutputDialog ?? throw new ArgumentNullException(nameof(pdfOutputDialog));
        FileListViewFactory = fileListViewFactory ?? throw new ArgumentNullException(nameof(fileListViewFactory));
        MapCaptureDialogViewModelFactory =
            mapCaptureDialogViewModelFactory
                ?? throw new ArgumentNullException(nameof(mapCaptureDialogViewModelFactory));
        _FileDateTimeFinder = fileDateTimeFinder ?? throw new ArgumentNullException(nameof(fileDateTimeFinder));
        _Playlists = playlists ?? throw new ArgumentNullException(nameof(playlists));
        _MetadataService = metadataService ?? throw new ArgumentNullException(nameof(metadataService));

        // Dispatcher.Invoke runs synchronously on the dispatcher thread, so the handler is
        // attached before the constructor goes on, and any CanExecuteChanged raised afterwards
        // updates the subclip button text.
        Dispatcher.Invoke(() => HandleNewSubclipCommand.CanExecuteChanged += SetButtonTextForSubclip);

        // Detached again in DisposeOwnedResources; without that, the player would keep this tab
        // alive and keep calling into it after disposal.
        VideoPlayerViewModel.PositionChanged += VideoPlayerViewModel_ProgressReported;

        VideoPlayerViewModel.PropertyChanged += VideoPlayerViewModelPropertyChanged;

        // RegisterAll registers this instance for every IRecipient interface it implements, on the
        // messenger's default channel.
        Messenger.RegisterAll(this);

        // Adds a second registration for RequestInterrogateMessage on the ContentType.Unknown
        // token, so requests sent with that token also reach the handler, not only those sent on
        // the default channel.
        Messenger.Register<RequestInterrogateMessage, ContentTypeToken>(this, ContentType.Unknown);

        // Built without a CanExecute predicate, so the command always reports itself as
        // executable.
        NavigationButtonCommand = new RelayCommand(OnNavigationButtonClick);
    }

    /// <summary>
    /// Example: with Subclip null, the comparison "== true" is false and the text is "New"; once
    /// Subclip.HasContent is true it becomes "Edit". The comparison to true also covers a null
    /// Subclip.
    /// </summary>
    private void SetButtonTextForSubclip(object? sender, EventArgs e) =>
        SubclipEditButtonText = Subclip?.HasContent == true ? "Edit" : "New";

    /// <summary>
    /// Reverses the constructor's subscriptions; each handler removed here matches one added there,
    /// so a new subscription needs a matching removal.
    /// </summary>
    protected override void DisposeOwnedResources()
    {
        VideoPlayerViewModel.PropertyChanged -= VideoPlayerViewModelPropertyChanged;

        VideoPlayerViewModel.PositionChanged -= VideoPlayerViewModel_ProgressReported;
        
        HandleNewSubclipCommand.CanExecuteChanged -= SetButtonTextForSubclip;

        // UnregisterAll removes this recipient from every message type and every token, including
        // the ContentType.Unknown registration.
        Messenger.UnregisterAll(this);

        // Set before base.DisposeOwnedResources runs, so the flag already reads true during the
        // base disposal.
        _Disposed = true;

        base.DisposeOwnedResources();
    }
}
