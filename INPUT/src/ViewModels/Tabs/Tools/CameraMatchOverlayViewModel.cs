/*
 * Backs a tool for matching an overlay image against a base image. The user collects point pairs,
 * distortion lines and measured lines, and the class holds the derived images (undistorted,
 * aligned, cropped) and the user-entered and measured distortion coefficients K1 and K2.
 * Source-generated observable properties carry this state and the current step to the view.
 * Constructor-attached handlers react to changes in the pick collections, and the commands here
 * add or remove items and then redraw images for the current step. The untouched base and overlay
 * images are kept apart from the displayed ones so Reset can restore them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Evidence;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Telemetry;
using INPUT.Execution;
using INPUT.Extensions;
using INPUT.Imaging.LensCorrection;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.FileList;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.Pdf;
using INPUT.Pdf.CameraMatchOverlay;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Services.Workflows;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using INPUT.Views.Diagram;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using OpenCvSharp;
using Telerik.Windows.Controls.Diagrams;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Drawing.Size;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress, IDiagramDataSource
{
    private const string CameraMatchFileExtension = "cameraMatch";
    private const string OverlaySequenceFileExtension = "overlaySequence";

    /// <summary>
    /// There is one cancellation manager per kind of background work: distortion calculation,
    /// distortion update, combined update, processing and margin of error. Each can be advanced on
    /// its own, and Reset advances all five.
    /// </summary>
    private readonly CancellationManager _CalculateDistortionCancellationManager = new();
    private readonly IDialogService _DialogService;
    private readonly ICameraOverlayDataManager _DataManager;
    private readonly IImageOverlayService _ImageService;
    private readonly ITempFileManager _TempFileManager;
    private readonly IBitmapService _BitmapService;
    private readonly IMessenger _Messenger;
    private readonly CancellationManager _UpdateDistortionCancellationManager = new();
    private readonly CancellationManager _UpdateCombinedCancellationManager = new();
    private readonly ILocalizer _StringLocalizer;
    private readonly IExecutionGraphService _ExecutionGraphService;
    private readonly CancellationManager _ProcessCancellationManager = new();
    private readonly CancellationManager _MarginOfErrorCancellationManager = new();
    private readonly ITelemetry _Telemetry;
    private readonly IDispatcher _Dispatcher;
    private readonly ITaskRunner _TaskRunner;
    private readonly IFileList _FileList;
    /// <summary>
    /// The output node is created with the view model and exposed through OutputNode, while _Nodes
    /// backs the untyped Nodes property.
    /// </summary>
    private readonly CameraMatchOutputNode _OutputNode = new();
    private readonly Func<DialogData, PdfOutputViewModel> _PdfOutputDialogFactory;
    private readonly ILogger<CameraMatchOverlayViewModel> _Logger;
    private readonly IOptionsMonitor<WorkflowOptions> _WorkflowOptions;
    private readonly IWorkflowHistory _WorkflowHistory;
    private readonly ObservableCollection<CameraMatchOutputNode> _Nodes = [];

    private int _LoadOperations;

    /// <summary>
    /// These unmodified images are held apart from the displayed OverlayImage and BaseImage so that
    /// Reset can put the originals back after edits have replaced them.
    /// </summary>
    private Mat? _OriginalBaseImage, _OriginalOverlayImage, _OriginalUndistortedImage;
    [ObservableProperty] private Mat? _OverlayImage;
    [ObservableProperty] private Mat? _BaseImage;
    [ObservableProperty] private Mat? _UndistortedImage;
    [ObservableProperty] private Mat? _AlignedImage;
    [ObservableProperty] private Mat? _CroppedImage;
    /// <summary>
    /// The user-entered coefficients and center are null until set, and Reset returns them to null
    /// along with the measured K1 and K2.
    /// </summary>
    [ObservableProperty] private double? _UserK1Value;
    [ObservableProperty] private double? _UserK2Value;
    [ObservableProperty] private double? _UserCenterX;
    [ObservableProperty] private double? _UserCenterY;
    [ObservableProperty] private double? _MeasuredK1Value;
    [ObservableProperty] private double? _MeasuredK2Value;
    [ObservableProperty] private double? _ProcessingProgress;
    [ObservableProperty] private CameraMatchStep _CurrentStepIndex;
    [ObservableProperty] private bool _CanPickOverlayPoints;
    [ObservableProperty] private bool _CanPickBasePoints;
    [ObservableProperty] private Rect _CropRegion;
    [ObservableProperty] private PhysicalSize _ScannerAccuracy;
    [ObservableProperty] private MeasuredLine _NewMeasuredLine;
    [ObservableProperty] private double? _GlobalPixelsMaxError;

    public CameraMatchOverlayViewModel(
        IDialogService dialogService,
        ICameraOverlayDataManager dataManager,
        IImageOverlayService imageService,
        ITempFileManager tempFileManager,
        IBitmapService bitmapService,
        IMessenger messenger,
        ILocalizer stringLocalizer,
        IExecutionGraphService executionGraphService,
        ITelemetry telemetryService,
        IDispatcher dispatcher,
        ITaskRunner taskRunner,
        Func<DialogData, PdfOutputViewModel> pdfOutputDialog,
        ILogger<CameraMatchOverlayViewModel> logger,
        IOptionsMonitor<WorkflowOptions> workflowOptions,
        IFileList fileList,
        IWorkflowHistory workflowHistory
    ) : base(messenger)
    {
        // Every dependency is required. A null argument throws ArgumentNullException before any
        // collection handler is attached.
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _DataManager = dataManager ?? throw new ArgumentNullException(nameof(dataManager));
        _ImageService = imageService ?? throw new ArgumentNullException(nameof(imageService));
        _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
        _BitmapService = bitmapService ?? throw new ArgumentNullException(nameof(bitmapService));
        _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _Telemetry = telemetryService ?? throw new ArgumentNullException(nameof(telemetryService));
        _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        _PdfOutputDialogFactory = pdfOutputDialog ?? throw new ArgumentNullException(nameof(pdfOutputDialog));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _WorkflowOptions = workflowOptions ?? throw new ArgumentNullException(nameof(workflowOptions));
        _ExecutionGraphService = executionGraphService ?? throw new ArgumentNullException(nameof(executionGraphService));
        _TaskRunner = taskRunner ?? throw new ArgumentNullException(nameof(taskRunner));
        _FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
        _WorkflowHistory = workflowHistory ?? throw new ArgumentNullException(nameof(workflowHistory));

        // Handlers are attached before UpdateVisualState runs, so every later change to these
        // collections reaches them, including the Clear calls in Reset.
        PointPairs.CollectionChanged += PointPairsOnCollectionChanged;
        CurrentBaseImagePoints.CollectionChanged += CurrentPointsOnCollectionChanged;
        CurrentOverlayImagePoints.CollectionChanged += CurrentPointsOnCollectionChanged;
        DistortionLines.CollectionChanged += OnDistortionLinesChanged;
        MeasuredPointPairs.CollectionChanged += MeasuredPointPairsOnCollectionChanged;
        MeasuredLines.CollectionChanged += MeasuredLinesOnCollectionChanged;
        UpdateVisualState();
    }

    /// <summary>
    /// Nodes is exposed as object for the diagram data source. It returns the _Nodes collection
    /// itself, so the view sees later additions.
    /// </summary>
    public object Nodes => _Nodes;
    public CameraMatchOutputNode OutputNode => _OutputNode;

    public ObservableCollection<Point> CurrentBaseImagePoints { get; } = [];
    public ObservableCollection<Point> CurrentOverlayImagePoints { get; } = [];
    public ObservableCollection<Line> DistortionLines { get; } = [];
    public ObservableCollection<PointPair> PointPairs { get; } = [];
    public ObservableCollection<PointPair> MeasuredPointPairs { get; } = [];
    public ObservableCollection<MeasuredLine> MeasuredLines { get; } = [];

    /// <summary>
    /// Reset returns the tool to its starting state: original images are shown again, all picks and
    /// measurements are cleared, and derived images and coefficients become null. The method
    /// contains no await, so it runs to completion synchronously.
    /// </summary>
    [RelayCommand]
    private async Task Reset()
    {
        try
        {
            OverlayImage = _OriginalOverlayImage;
            BaseImage = _OriginalBaseImage;
            PointPairs.Clear();
            MeasuredPointPairs.Clear();
            DistortionLines.Clear();
            MeasuredLines.Clear();
            ProcessingProgress = null;
            UndistortedImage = null;
            AlignedImage = null;
            CroppedImage = null;
            MeasuredK1Value = null;
            MeasuredK2Value = null;
            UserK1Value = null;
            UserK2Value = null;
            UserCenterX = null;
            UserCenterY = null;

            // Each cancellation manager moves to its next token only after the collections and
            // values are cleared.
            _CalculateDistortionCancellationManager.GetNextToken();
            _UpdateCombinedCancellationManager.GetNextToken();
            _UpdateDistortionCancellationManager.GetNextToken();
            _ProcessCancellationManager.GetNextToken();
            _MarginOfErrorCancellationManager.GetNextToken();
        }
        catch (Exception e)
        {
            // Any exception, including one raised by a collection handler during the Clear calls,
            // is passed to ExceptionUtilities instead of escaping the command. Steps after the
            // failing one are then skipped.
            ExceptionUtilities.HandleException(e);
        }
    }

    [RelayCommand]
    private void OnRemovePointPair(PointPair pointPair)
    {
        // If the pair is not in PointPairs, for example from a repeated command, nothing is
        // redrawn. Otherwise both the overlay and base images are rebuilt for CurrentStepIndex.
        if (!PointPairs.Remove(pointPair))
        {
            return;
        }

        UpdateOverlayImage(CurrentStepIndex);
        UpdateBaseImage();
    }

    [RelayCommand]
    private void OnRemoveMeasuredPointPair(PointPair pointPair)
    {
        // Follows the same rule as OnRemovePointPair, applied to MeasuredPointPairs.
        if (!MeasuredPointPairs.Remove(pointPair))
        {
            return;
        }

        UpdateOverlayImage(CurrentStepIndex);
        UpdateBaseImage();
    }

    [RelayCommand]
    private void OnDeleteLine(Line line)
    {
        if (!DistortionLines.Remove(line))
        {
            return;
        }

        var index = 0;
        while (index < DistortionLines.Count)
        {
            DistortionLines[index].Color = GetLineColor(index);
            index++;
        }

        UpdateOverlayImage(CurrentStepIndex);
    }

    [RelayCommand]
    private void OnDeleteMeasuredLine(MeasuredLine line)
    {
        // A line that is not in the list changes nothing. Unlike the point-pair removals, only the
        // overlay image is redrawn.
        if (MeasuredLines.Remove(line))
        {
            UpdateOverlayImage(CurrentStepIndex);
        }
    }

    [RelayCommand]
    private void OnAddNewMeasuredLine()
    {
        // The null-conditional returns null both when there is no pending line and when its Length
        // is unset, so either case leaves without changes.
        if (NewMeasuredLine?.Length is null)
        {
            return;
        }

        // The current overlay picks are cleared before the pending line is committed.
        CurrentOverlayImagePoints.Clear();

        // The margin of error is computed once, from ScannerAccuracy and GlobalPixelsMaxError as
        // they stand now, before the line joins MeasuredLines. Later changes to either value are
        // not applied to it here.
        NewMeasuredLine.CalculateMarginOfError(ScannerAccuracy, GlobalPixelsMaxError);
        MeasuredLines.Add(NewMeasuredLine);
        // Clearing NewMeasuredLine after the add makes a second call return early, instead of
        // adding the same instance twice.
        NewMeasuredLine = null;
        UpdateOverlayImage(CurrentStepIndex);
    }
}
