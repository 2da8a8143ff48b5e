/*
 * Keeps the cameras placed on a project map, each built from a stream input node, along with the
 * map scale, the selected and playing camera, the date range and the player's current timestamp.
 * The constructor stores its dependencies and registers for three messenger messages: camera play
 * requests, player timestamp changes and camera selection. AddNewCamera creates a camera through
 * the injected factory, then names it, colors it and places it from the node's GPS metadata. It
 * adds the camera to Cameras, watches it for GPS changes and announces the project change.
 * SetProjectMapSaveData and Reset both start by clearing the cameras, then rebuild from saved data
 * or leave the map empty.
 */
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Execution;
using INPUT.Imaging;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Mapping.ProjectMap;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.FeatureManagement;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using IMetadataService = INPUT.Execution.IMetadataService;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public partial class ProjectMapViewModel : ObservableObject, IProjectMapSaveData, IHandleKeyPress
{
    // Fields


    [ObservableProperty]
    private double _MapScale = 2000;
    /// <summary>
    /// Read through CurrentValue each time a camera is added, so a changed default color applies to
    /// cameras added afterwards.
    /// </summary>
    private readonly IOptionsMonitor<GeneralAppSettings> _Settings;

    [ObservableProperty]
    private bool _IsCameraPinClusteringEnabled = true;

    /// <summary>
    /// Backing field for CurrentTimestamp, written only from MapPlayerTimestampChanged messages.
    /// </summary>
    private DateTime? _CurrentTimestamp;

    [ObservableProperty]
    private DateRange? _DateRange;

    [ObservableProperty]
    private CameraViewModel? _PlayingCamera;

    [ObservableProperty]
    private Size _LastKnownPlayerSize;

    /// <summary>
    /// The generated setter also makes HandleNewClipCommand re-query its CanExecute whenever the
    /// selection changes.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(HandleNewClipCommand))]
    private CameraViewModel? _SelectedCamera;

    // Properties
    public ConcurrentCollection<CameraViewModel> Cameras { get; } = new ConcurrentCollection<CameraViewModel>(null);

    /// <summary>
    /// Builds a new list on every read, so callers get a snapshot of the cameras playing at that
    /// moment rather than a live view.
    /// </summary>
    public IReadOnlyList<CameraViewModel> PlayingCameras => Cameras.Where(x => x.IsPlaying).ToList();

    private IMessenger Messenger { get; }

    public Func<CameraViewModel> CameraViewModelFactory { get; }

    public IFileLoader FileLoader { get; }

    public IMetadataService MetadataService { get; }

    private IDialogService DialogService { get; }

    private Func<EditCameraDialogViewModel> EditCameraDialogViewModelFactory { get; }

    private Func<EditNodeDateDialogViewModel> EditNodeDateTimeViewModelFactory { get; }

    public MapCanvasViewModel MapCanvasViewModel { get; }

    public MapViewpointData? CurrentViewpointSnapshot { get; set; }

    public DateTime? CurrentTimestamp
    {
        get => _CurrentTimestamp;
        // SetProperty raises PropertyChanged only when the new value differs from the stored one.
        private set => SetProperty(ref _CurrentTimestamp, value);
    }

    private Func<MapCaptureDialogViewModel> MapCaptureViewModelFactory { get; }

    private Func<CreateProjectMapClipDialogViewModel> MapClipViewModelFactory { get; }

    private Func<CancellationManager, ExportProjectMapClipJob> ExecuteClipExportFactory { get; }

    private IProjectMapClipService ProjectMapClipService { get; }

    public ITempFileManager TempFileManager { get; }

    public ILocalizer Localizer { get; }

    private DirectoryInfo CaptureDirectory { get; set; }

    private ILogger<ProjectMapViewModel> Logger { get; }

    private Func<MapAnnotationViewModel, BitmapSnapshotBuffer, AnnotationFilterPreviewDialogViewModel> FilterDialogFactory { get; }

    private IIndexService IndexService { get; }

    private IFileList FileList { get; }

    private ITaskRunner TaskRunner { get; }

    private IDispatcher Dispatcher { get; }

    private ITimeZoneProvider TimeZoneProvider { get; }

    // Constructor
    public ProjectMapViewModel(IMessenger messenger,
                               Func<CameraViewModel> cameraViewModelFactory,
                               IFileLoader fileLoader,
                               IMetadataService metadataService,
                               IOptionsMonitor<GeneralAppSettings> settings,
                               IDialogService dialogService,
                               Func<EditCameraDialogViewModel> editCameraDialogViewModelFactory,
                               Func<EditNodeDateDialogViewModel> editNodeDateTimeViewModelFactory,
                               MapCanvasViewModel mapCanvasViewModel,
                               Func<MapCaptureDialogViewModel> mapCaptureViewModelFactory,
                               Func<CreateProjectMapClipDialogViewModel> mapClipViewModelFactory,
                               Func<CancellationManager, ExportProjectMapClipJob> executeClipExportFactory,
                               IProjectMapClipService projectMapClipService,
                               ITempFileManager tempFileManager,
                               ILocalizer stringLocalizer,
                               ILogger<ProjectMapViewModel> logger,
                               Func<MapAnnotationViewModel, BitmapSnapshotBuffer, AnnotationFilterPreviewDialogViewModel> filterDialogFactory,
                               IIndexService indexService,
                               IFileList fileList,
                               ITaskRunner taskRunner,
                               ITimeZoneProvider timeZoneProvider,
                               IDispatcher dispatcher)
    {
        // Each of the constructor's dependencies is null-checked and stored before any message is
        // registered, so a handler never runs against an unset property.
        ArgumentNullException.ThrowIfNull(settings);
        _Settings = settings;
        ArgumentNullException.ThrowIfNull(messenger);
        Messenger = messenger;
        ArgumentNullException.ThrowIfNull(cameraViewModelFactory);
        CameraViewModelFactory = cameraViewModelFactory;
        ArgumentNullException.ThrowIfNull(fileLoader);
        FileLoader = fileLoader;
        ArgumentNullException.ThrowIfNull(metadataService);
        MetadataService = metadataService;
        ArgumentNullException.ThrowIfNull(dialogService);
        DialogService = dialogService;
        ArgumentNullException.ThrowIfNull(editCameraDialogViewModelFactory);
        EditCameraDialogViewModelFactory = editCameraDialogViewModelFactory;
        ArgumentNullException.ThrowIfNull(editNodeDateTimeViewModelFactory);
        EditNodeDateTimeViewModelFactory = editNodeDateTimeViewModelFactory;
        ArgumentNullException.ThrowIfNull(mapCanvasViewModel);
        MapCanvasViewModel = mapCanvasViewModel;
        ArgumentNullException.ThrowIfNull(mapCaptureViewModelFactory);
        MapCaptureViewModelFactory = mapCaptureViewModelFactory;
        ArgumentNullException.ThrowIfNull(mapClipViewModelFactory);
        MapClipViewModelFactory = mapClipViewModelFactory;
        ArgumentNullException.ThrowIfNull(executeClipExportFactory);
        ExecuteClipExportFactory = executeClipExportFactory;
        ArgumentNullException.ThrowIfNull(projectMapClipService);
        ProjectMapClipService = projectMapClipService;
        ArgumentNullException.ThrowIfNull(tempFileManager);
        TempFileManager = tempFileManager;
        ArgumentNullException.ThrowIfNull(stringLocalizer);
        Localizer = stringLocalizer;
        ArgumentNullException.ThrowIfNull(logger);
        Logger = logger;
        ArgumentNullException.ThrowIfNull(filterDialogFactory);
        FilterDialogFactory = filterDialogFactory;
        ArgumentNullException.ThrowIfNull(indexService);
        IndexService = indexService;
        ArgumentNullException.ThrowIfNull(filterDialogFactory);
        FilterDialogFactory = filterDialogFactory;
        ArgumentNullException.ThrowIfNull(fileLoader);
        FileLoader = fileLoader;
        ArgumentNullException.ThrowIfNull(fileList);
        FileList = fileList;
        ArgumentNullException.ThrowIfNull(taskRunner);
        TaskRunner = taskRunner;
        ArgumentNullException.ThrowIfNull(timeZoneProvider);
        TimeZoneProvider = timeZoneProvider;
        ArgumentNullException.ThrowIfNull(dispatcher);
        Dispatcher = dispatcher;

        // A camera asking to play is played on the map.
        Messenger.Register<CameraPlayMessage>(this, (src, message) => _ = ((ProjectMapViewModel)src).HandleCameraPlay(message));
        // The handler writes through this instance's private setter, so bindings to
        // CurrentTimestamp update with each player tick.
        Messenger.Register<MapPlayerTimestampChanged>(this, (_, message) =>
        {
            CurrentTimestamp = message.CurrentTime;
        });

        // Selection messages go to Receive, which replaces SelectedCamera and so re-queries
        // HandleNewClipCommand.
        Messenger.Register<CameraSelectedMessage>(this, (src, message) => ((ProjectMapViewModel)src).Receive(message));
    }

    /* Message Handlers */
    public void Receive(CameraSelectedMessage message) => SelectedCamera = message.Camera;

    /// <summary>
    /// Same effect as the registered lambda: stores the player's time and completes at once.
    /// </summary>
    public Task Receive(MapPlayerTimestampChanged message)
    {
        CurrentTimestamp = message.CurrentTime;
        return Task.CompletedTask;
    }

    private void SelectedCameraOnPropertyChanged(Object? sender, PropertyChangedEventArgs e)
    {
        // Only a change to IsPlaying re-evaluates whether HandleNewClipCommand can run;
        // other property changes on the camera are ignored here.
        if (e.PropertyName == nameof(CameraViewModel.IsPlaying))
        {
            // Bound controls re-query CanExecute, so a clip command can enable or disable as the
            // camera starts or stops playing.
            HandleNewClipCommand.NotifyCanExecuteChanged();
        }
    }

    // Methods
    [RelayCommand]
    private void AddCamera(StreamInputNode streamNode) => AddNewCamera(streamNode);

    /// <summary>
    /// The default name comes from the count before the add: with three cameras the new one is
    /// "Camera 4". Because only the count is used, a name can repeat after cameras have been
    /// removed.
    /// </summary>
    public CameraViewModel AddNewCamera(StreamInputNode streamNode,
                                        string? name = null)
    {
        CameraViewModel camera = CameraViewModelFactory();

        camera.Name = name ?? $"Camera {Cameras.Count + 1}";
        // Uses the configured default color when it parses to a Color; otherwise (no setting, an
        // empty one or text that is no color) takes the first generated random color. A setting
        // that converts to some non-Color type also falls back through the "as" cast.
        string? defaultColor = _Settings.CurrentValue.DefaultCameraColor;
        camera.Color = (new System.Windows.Media.ColorConverter().IsValid(defaultColor) ? System.Windows.Media.ColorConverter.ConvertFromString(defaultColor) : null) as System.Windows.Media.Color? ?? ColorGenerator.Random().First();
        // A null location leaves GpsData unset, so the camera has no GPS placement from this
        // method.
        GpsLocation? gpsLocation = streamNode.NodeMetadata.GetLocationLatLong();

        if (gpsLocation is not null)
        {
            // Caps the scale at 2000 and treats NaN as 2000. For example, MapScale 5000 gives
            // 2000, MapScale 800 gives 800, and NaN gives 2000.
            double scale = Math.Min(double.IsNaN(MapScale) ? 2000 : MapScale, 2000);

            camera.GpsData = new MapGps(gpsLocation, scale);
        }

        // The node is attached before the camera enters Cameras, so observers of the collection
        // never see a camera without its input.
        camera.InputNodes.Add(streamNode);
        Cameras.Add(camera);
        // The subscription comes after the camera's own setup, so the name, color and GPS
        // assignments above do not trigger OnCameraPropertyChanged.
        camera.PropertyChanged += OnCameraPropertyChanged;
        // A new camera starts in editing mode; AcceptEdit is what clears it.
        camera.IsEditing = true;
        // Sent last, after the camera is fully set up and in the collection.
        Messenger.Send(new ProjectItemChangedMessage());

        return camera;
    }

    /// <summary>
    /// A GpsData change on any watched camera raises a change notification named "Pins" on this
    /// view model. Bindings that read pins through it then refresh the pins' positions.
    /// </summary>
    private void OnCameraPropertyChanged(Object? sender,
                                         PropertyChangedEventArgs args)
    {
        if (args.PropertyName == nameof(CameraViewModel.GpsData))
        {
            OnPropertyChanged(nameof(MapCanvasViewModel.Pins));
        }
    }

    /// <summary>
    /// Each call gets a fresh dialog view model from the factory, loads it from the camera and
    /// marks the camera as editing. There is no await, so the method runs to completion
    /// synchronously.
    /// </summary>
    [RelayCommand]
    public async Task EditCamera(CameraViewModel? camera)
    {
        EditCameraDialogViewModel editCameraViewModel = EditCameraDialogViewModelFactory();
        editCameraViewModel.LoadCameraData(camera);
        camera.IsEditing = true;
    }

    /// <summary>
    /// A null camera is ignored; otherwise the camera leaves editing mode.
    /// </summary>
    [RelayCommand]
    private void AcceptEdit(CameraViewModel? camera)
    {
        if (camera is not null)
        {
            camera.IsEditing = false;
        }
    }

    /// <summary>
    /// Replaces the cameras and map scale with the saved ones.
    /// </summary>
    public void SetProjectMapSaveData(ProjectMapSaveData saveData)
    {
        // Clearing first makes the saved cameras replace the current ones rather than adding to
        // them.
        ClearCameras();
        MapScale = saveData.MapScale;
        foreach (var camera in saveData.Cameras)
        {
            LoadCameraFromSaveData(camera);
        }
    }

    /// <summary>
    /// Returns the map to an empty project: no cameras, selection, playback or date range.
    /// </summary>
    public void Reset()
    {
        // MapScale and CurrentTimestamp keep their current values; only the cameras, selection,
        // playing camera and date range are cleared.
        ClearCameras();
        SelectedCamera = null;
        PlayingCamera = null;
        DateRange = null;
    }
}
