/*
 * Holds the state and commands for a lightboard transcription workflow, built on services injected
 * through the constructor for LED detection, frame stepping, project persistence, calculation,
 * temp files and PDF export. The constructor null-checks each service and wires them into relay
 * commands, several of which start async work without awaiting it. Frame navigation goes through
 * FrameIndex, which checks the value against the current input node's index range. An out-of-range
 * value is stored for INotifyDataErrorInfo, and a valid change starts a lightboard step. Busy
 * state is kept in interlocked counters so overlapping operations nest, while separate
 * cancellation managers and single-slot semaphores divide up the background work.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.Lightboard;
using INPUT.Models;
using INPUT.Pdf.Lightboard;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Services.Workflows;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace INPUT.ViewModels.VfrLightboard;

/// <summary>
/// View model responsible for VfrLightboard, including transcription, editing, and data export.
/// </summary>
public partial class VfrLightboardViewModel : NodeOperationViewModelBase, INotifyDataErrorInfo
{
    public const int NumberOfReferenceLights = 54;
    public const int MaximumValidRevolutionLights = 2;

    private readonly ILedDetectionService _LedDetection;
    private readonly IFrameStepper _FrameStepper;
    private readonly IDispatcher _Dispatcher;
    private readonly ILightboardProjectService _LightboardProjectService;
    private readonly IDialogService _DialogService;
    private readonly ILightboardCalculator _LightboardCalculator;
    private readonly ILightboardDataPdfExporter _LightboardPdfExporter;
    private readonly IFileList _FileList;
    private readonly ILocalizer _StringLocalizer;
    private readonly ITempFileManager _TempFileManager;
    /// <summary>
    /// Each background activity gets its own CancellationManager instance, so cancelling one kind
    /// of work leaves the others running.
    /// </summary>
    private readonly CancellationManager _DetectionPreviewCancellation = new CancellationManager();
    private readonly CancellationManager _LedUpdateCancellation = new CancellationManager();
    private readonly CancellationManager _StepperCancellation = new CancellationManager();
    private readonly CancellationManager _LoadCancellationManager = new CancellationManager();
    private readonly ITaskRunner _TaskRunner;
    private readonly IOptionsMonitor<WorkflowOptions> _WorkflowOptions;
    private readonly IWorkflowHistory _WorkflowHistory;
    private readonly IOptionsMonitor<GeneralAppSettings> _AppSettings;
    private readonly Func<IReadOnlyList<INodeData>, DialogData, PdfFileNodeOutputViewModel> _PdfOutputDialogFactory;
    private readonly CancellationManager _FileHashingCancellationManager = new CancellationManager();
    /// <summary>
    /// Keyed by property name. The FrameIndex setter removes its entry on each assignment and
    /// writes a message string here when the value is out of range.
    /// </summary>
    private readonly Dictionary<string, object> _ValidationErrors = new Dictionary<string, object>();

    /// <summary>
    /// Starts as an already completed task, so awaiting it before any LED update has been scheduled
    /// returns at once.
    /// </summary>
    private Task _UpdateLedsTask = Task.CompletedTask;
    private Rect _CropRegion;
    private BitmapSource? _FramePreview;
    private int _FrameIntervalMinimum = 1;
    private int _FrameIntervalMaximum = 10;
    private int _FrameStepThrottle;
    private int _FrameIndex;
    private VfrFrameCollection _LightFrames;
    private LedPreview? _LedPreview;
    private int _IsLoadingCount = 0;
    /// <summary>
    /// Counts nested busy requests for IsProjectBusy rather than holding a single flag.
    /// </summary>
    private int _IsProjectBusyCount = 0;
    private bool _AlignImages;
    /// <summary>
    /// Initial and maximum count of 1 make each semaphore an async mutex that admits one holder at
    /// a time.
    /// </summary>
    private readonly SemaphoreSlim _IsLightboardLoading = new SemaphoreSlim(1, 1);
    private readonly SemaphoreSlim _FileHashLock = new SemaphoreSlim(1, 1);

    private List<LightboardCalculation> Calculations { get; } = new List<LightboardCalculation>();
    private LightboardSaveData? _LoadResult;
    private LightboardVersion _BoardVersion;

    /// <summary>
    /// Gets or sets a value indicating the mode of rolling shutter correction.
    /// </summary>
    public RollingShutterBehavior RollingShutterDirection { get; set; } = RollingShutterBehavior.Automatic;

    /// <summary>
    /// Gets the input node currently being worked on.
    /// </summary>
    public IInputNode? InputNode { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="VfrLightboardViewModel"/> class.
    /// </summary>
    /// <param name="ledDetection">An object containing detection image data.</param>
    /// <param name="frameStepper">A service capable of stepping frames of a video in the background.</param>
    /// <param name="lightboardCalculator">A service that translates timing point data into printable data.</param>
    /// <param name="fileList">A view model list of files.</param>
    /// <param name="pdfExporter">A service to export PDFs.</param>
    /// <param name="localizer">A service that localizes string.</param>
    public VfrLightboardViewModel(ILedDetectionService ledDetection,
                                  IFrameStepper frameStepper,
                                  IIndexService indexService,
                                  IFileLoader fileLoader,
                                  IDispatcher dispatcher,
                                  IDialogService dialogService,
                                  ILightboardCalculator lightboardCalculator,
                                  IFileList fileList,
                                  ILightboardDataPdfExporter pdfExporter,
                                  ILocalizer localizer,
                                  ILightboardProjectService lightboardProjectService,
                                  ITempFileManager tempFileManager,
                                  IMessenger messenger,
                                  ITaskRunner taskRunner,
                                  IOptionsMonitor<WorkflowOptions> workflowOptions,
                                  IOptionsMonitor<GeneralAppSettings> appSettings,
                                  Func<IReadOnlyList<INodeData>, DialogData, PdfFileNodeOutputViewModel>
                                          pdfOutputDialog,
                                  IWorkflowHistory workflowHistory)
        : base(indexService, fileLoader, messenger)
    {
        // Each dependency is checked here so a missing registration fails at construction rather
        // than on first use; indexService, fileLoader and messenger go to the base constructor
        // without a check in this constructor.
        _LedDetection = ledDetection ?? throw new ArgumentNullException(nameof(ledDetection));

        _FrameStepper = frameStepper ?? throw new ArgumentNullException(nameof(frameStepper));
        _Dispatcher =dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _LightboardCalculator = lightboardCalculator ?? throw new ArgumentNullException(nameof(lightboardCalculator));
        _FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
        _LightboardPdfExporter = pdfExporter ?? throw new ArgumentNullException(nameof(pdfExporter));
        _LightboardProjectService = lightboardProjectService ??
                                    throw new ArgumentNullException(nameof(lightboardProjectService));
        _StringLocalizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
        _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
        _TaskRunner = taskRunner ?? throw new ArgumentNullException(nameof(taskRunner));
        _WorkflowOptions = workflowOptions ?? throw new ArgumentNullException(nameof(workflowOptions));
        _AppSettings = appSettings ?? throw new ArgumentNullException(nameof(appSettings));
        _PdfOutputDialogFactory = pdfOutputDialog ?? throw new ArgumentNullException(nameof(pdfOutputDialog));
        _WorkflowHistory = workflowHistory ?? throw new ArgumentNullException(nameof(workflowHistory));

        // This command has no CanExecute predicate, so it stays enabled and the lambda simply
        // returns when no node is loaded.
        SavePdfCommand = new RelayCommand(() =>
        {
            if (InputNode == null)
            {
                return;
            }

            SaveFileToPdf();
        });

        // CanStepFrame is the CanExecute predicate, so the bound control's enabled state follows
        // it.
        StepFrameCommand = new RelayCommand<FrameStep>(OnStepFrame, CanStepFrame);

        // Same guard as the PDF command: Excel export is skipped silently while InputNode is null.
        SaveExcelCommand = new RelayCommand(() =>
        {
            if (InputNode == null)
            {
                return;
            }

            OnSaveFileToExcel();
        });

        NewProjectCommand = new RelayCommand(OnNewProjectCommand);
        // RelayCommand takes a plain Action, so these async lambdas hand control back at their
        // first await and the rest of the work runs without the command waiting for it.
        SaveDataCommand = new RelayCommand(async () => await SaveProject());
        LoadFileCommand = new RelayCommand(async () => await CreateOrLoadSingleDocumentToCollection());
        // The node argument is passed on with the null-forgiving operator, so a null parameter
        // reaches CreateNewProject unchanged.
        LoadNodeCommand = new RelayCommand<IInputNode>(async (node) => await CreateNewProject(node!));
        LoadDataCommand = new RelayCommand(async () => await LoadLightboardAsync());

        // Only later option changes are applied here; the constructor does not copy the current
        // ArcMapFramesToConsider value into FrameInterval.
        appSettings.OnChange(settings => FrameInterval = settings.ArcMapFramesToConsider);
    }

    #region

    /// <summary>
    /// Event raised when validation errors change.
    /// </summary>
    public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

    #endregion

    #region

    /// <summary>
    /// Gets the command to load a file checklist.
    /// </summary>
    public RelayCommand LoadFileCommand { get; }

    /// <summary>
    /// Gets the command to step one frame.
    /// </summary>
    public RelayCommand<FrameStep> StepFrameCommand { get; }

    /// <summary>
    /// Gets the command to save the LED data to an Excel file.
    /// </summary>
    public RelayCommand SaveExcelCommand { get; }

    /// <summary>
    /// Gets the command to save the LED data to a PDF.
    /// </summary>
    public RelayCommand SavePdfCommand { get; }

    /// <summary>
    /// Gets the command to set the view model to a "new" state.
    /// </summary>
    public RelayCommand NewProjectCommand { get; }

    /// <summary>
    /// Gets the command to load a node.
    /// </summary>
    public RelayCommand<IInputNode?> LoadNodeCommand { get; }

    /// <summary>
    /// Gets the command to save LightboardSaveData.
    /// </summary>
    public RelayCommand SaveDataCommand { get; }

    /// <summary>
    /// Gets the command to load LightboardSaveData.
    /// </summary>
    public RelayCommand LoadDataCommand { get; }

    #endregion

    #region Properties

    /// <summary>
    /// Busy while the counter is positive. Two operations setting true give a count of 2; after one
    /// sets false the count is 1 and the property is still true, and it turns false only when the
    /// second also sets false.
    /// </summary>
    public bool IsProjectBusy
    {
        get => _IsProjectBusyCount > 0;
        set
        {
            // Interlocked keeps the count correct when operations on different threads finish at
            // once. Change notification is raised on every assignment, even when the reported
            // value does not change.
            _ = Interlocked.Add(ref _IsProjectBusyCount, value ? 1 : -1);
            OnPropertyChanged(nameof(IsProjectBusy));
        }
    }

    public VfrLoadingProgress LoadingProgress { get; } = new VfrLoadingProgress();

    private int _FrameInterval;

    /// <summary>
    /// Gets or sets how many frames the app settings ask to be considered per step.
    /// </summary>
    public int FrameInterval
    {
        get => _FrameInterval;
        set => SetProperty(ref _FrameInterval, value);
    }

    private string _ProgressBarText = "";

    public string ProgressBarText
    {
        get => _ProgressBarText;
        set => SetProperty(ref _ProgressBarText, value);
    }

    public BitmapSource? FramePreview
    {
        get => _FramePreview;
        set => SetProperty(ref _FramePreview, value);
    }

    /// <summary>
    /// Setting a new preview atomically swaps it in and disposes the previous one, so this view
    /// model owns whatever preview it was last given. Setting null disposes the current preview.
    /// </summary>
    public LedPreview? LedPreview
    {
        get => _LedPreview;
        set
        {
            LedPreview? old = Interlocked.Exchange(ref _LedPreview, value);
            old?.Dispose();
            OnPropertyChanged(nameof(LedPreview));
        }
    }

    public bool AlignImages
    {
        get => _AlignImages;
        set
        {
            // Nothing happens unless the value actually changes, and detection reruns only while a
            // node is loaded.
            if (SetProperty(ref _AlignImages, value))
            {
                if (InputNode != null)
                {
                    // Clearing the preview disposes the old one before the detection image is
                    // rebuilt with the new alignment setting.
                    LedPreview = null;
                    IsLoading = true;
                    LoadingProgress.Value = 0;
                    // ContinueWith runs whether the update succeeds, faults or is cancelled, so
                    // the loading flag is always cleared and progress set to 1. It runs on the
                    // default scheduler, so these property changes come from a thread-pool thread.
                    _ = UpdateDetectionImageAsync().ContinueWith(_ =>
                    {
                        IsLoading = false;
                        LoadingProgress.Value = 1;
                        return true;
                    }, TaskScheduler.Default);
                }
            }
        }
    }

    /// <summary>
    /// The version is pushed into the frame collection only when it differs from the stored value.
    /// </summary>
    public LightboardVersion BoardVersion
    {
        get => _BoardVersion;
        set
        {
            if (SetProperty(ref _BoardVersion, value))
            {
                LightFrames.BoardVersion = value;
            }
        }
    }

    /// <summary>
    /// Convenience overload that reads the range for whichever node is current.
    /// </summary>
    private (int Minimum, int Maximum) GetMinMaxIndexForNode()
    {
        return GetMinMaxIndexForNode(InputNode);
    }

    /// <summary>
    /// Out-of-range input leaves the stored index unchanged and records an error instead.
    /// </summary>
    public int FrameIndex
    {
        get => _FrameIndex;
        set
        {
            (int minimum, int maximum) = GetMinMaxIndexForNode();
            // The old error is cleared first so that a valid value leaves no stale entry.
            _ValidationErrors.Remove(nameof(FrameIndex));
            if (value < minimum || maximum < value)
            {
                // The message shows the bounds in the numbering the user has chosen. For example,
                // with a range of 0 to 99 and CountFramesFromZero off, the offset is 1 and the
                // text reads "after 1 and before 100".
                int offset = _AppSettings.CurrentValue.CountFramesFromZero ? 0 : 1;
                _ValidationErrors[nameof(FrameIndex)] = $"Frame must be after {minimum + offset} and before {maximum + offset}.";

                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(FrameIndex)));
                return;
            }

            if (SetProperty(ref _FrameIndex, value))
            {
                // The step task is discarded, so the setter returns before the frame has loaded. A
                // step starts only when the index actually changes.
                _ = LightboardStep(value);
            }
        }
    }
    #endregion
}
