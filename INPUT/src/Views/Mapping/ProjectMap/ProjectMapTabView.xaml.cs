/*
 * Code-behind for a WPF page that hosts an ArcGIS map with camera pins, a video player and an
 * annotation canvas, turning messenger messages into map moves, player seeks and zooms, camera
 * changes and image or video captures. Outside design mode the constructor resolves services and
 * registers for the messages, and the playback channel is re-registered whenever the navigation
 * button's data context changes. Clicks and the context menu look up camera pins in the
 * CameraPinManager's graphics overlay, which exists only after the map has initialized.
 * _CanModifyCameraCache controls editing, deleting, double-click placement and the Delete
 * shortcut, and _CameraToMove holds one pending recentre for a camera whose playback has started.
 * Captures run on the dispatcher and draw through temporary helper windows that are shown,
 * rendered and then closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.Messaging;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using INPUT.Imaging;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Utilities;
using INPUT.ViewModels;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Mapping;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using Point = System.Windows.Point;
namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>
///     Interaction logic for ProjectMapTabView.xaml
/// </summary>
public partial class ProjectMapTabView : Page
{
    /// <summary>
    /// Defaults to true. The callback passes each new value to the pin manager, but while the map
    /// is still initializing the manager is null and the change is dropped, so
    /// InitializeCameraPinLayer copies the current value once the manager exists.
    /// </summary>
    public static readonly DependencyProperty IsCameraPinClusteringEnabledProperty =
        DependencyProperty.Register(nameof(IsCameraPinClusteringEnabled),
            typeof(bool),
            typeof(ProjectMapTabView),
            new PropertyMetadata(true,
                (o, args) =>
                {
                    if (o is not ProjectMapTabView view)
                        return;

                    if (view.CameraPinManager is not { } manager)
                        return;

                    manager.IsClusteringEnabled = (bool)args.NewValue;
                }));

    /// <summary>
    /// Routed commands used from the XAML; the constructor binds their execute and can-execute
    /// handlers.
    /// </summary>
    public static readonly RoutedCommand DeleteCameraPin = new();
    public static readonly RoutedCommand EditCameraPin = new();
    public static readonly RoutedCommand SelectCameraPin = new();

    /// <summary>
    /// Result of the RequireFullApp feature check, false until UpdateCanModifyCamera finishes. It
    /// gates the edit and delete commands, double-click placement and the Delete/Backspace
    /// shortcut.
    /// </summary>
    private bool _CanModifyCameraCache;

    private IMessenger Messenger { get; }

    /// <summary>
    /// Null until InitializeCameraPinLayer runs; until then GetCamerasAt returns an empty list and
    /// clustering changes are not applied.
    /// </summary>
    private CameraPinManager CameraPinManager { get; set; }

    private ILogger<ProjectMapTabView> Logger { get; }
    private IFeatureManager FeatureManager { get; }

    private IProjectMapClipService ProjectMapClipService { get; }

    public bool IsCameraPinClusteringEnabled
    {
        get => (bool)GetValue(IsCameraPinClusteringEnabledProperty);
        set => SetValue(IsCameraPinClusteringEnabledProperty, value);
    }

    private MapView MapView => BasicMap.MapView;

    /// <summary>
    /// A direct cast, so a DataContext of any other type throws here; VideoPlayer_OnSizeChanged
    /// uses a type test instead.
    /// </summary>
    private ProjectMapViewModel ViewModel => (ProjectMapViewModel)DataContext;

    public ProjectMapTabView()
    {
        InitializeComponent();

        // In design mode the services, Messenger and Logger included, stay null.
        if (WpfMvvmExtensions.IsInDesignMode == false)
        {
            FeatureManager = Locator.GetRequiredService<IFeatureManager>();

            Messenger = Locator.GetRequiredService<IMessenger>();

            // Register Messages

            Messenger.Register<ApplyCameraViewportMessage>(this, OnApplyCameraViewport);

            Messenger.Register<CaptureMapAnnotationsMessage>(this, CaptureMapAnnotations);

            Messenger.Register<CameraRemovedMessage>(this, RemoveCamera);

            Messenger.Register<FileDroppedOnMapMessage>(this, FileDroppedOnMap);

            Messenger.Register<ClearProjectMapMessage>(this, ResetMap);

            Messenger.Register<BeginCameraPlayback>(this, CameraPlaybackStarted);

            Messenger.Register<CameraGpsLocationChanged>(this, OnCameraGpsLocationChanged);

            Messenger.Register<CameraSelectedMessage>(this, CameraSelected);

            Messenger.Register<CaptureMapVideoMessage>(this, OnCaptureMapVideoMessage);

            Messenger.Register<PreviewAnnotationFiltersMessage>(this, ReceivePreviewAnnotationFiltersMessage);

            Messenger.Register<SelectProjectMapFrameMessage>(this, OnSelectFrame);

            Logger = Locator.GetRequiredService<ILogger<ProjectMapTabView>>();

            ProjectMapClipService = Locator.GetRequiredService<IProjectMapClipService>();
        }

        // A binding with no Source reads the DataContext, so the view model's
        // IsCameraPinClusteringEnabled drives the property and, through its callback, the pin
        // manager.
        SetBinding(IsCameraPinClusteringEnabledProperty, new Binding(nameof(IsCameraPinClusteringEnabled)));

        PreviewKeyDown += OnKeyDown;

        CommandBindings.Add(new CommandBinding(SelectCameraPin, SelectCamera, CanSelectCamera));

        CommandBindings.Add(new CommandBinding(DeleteCameraPin, DeleteCameraAtPoint, CanModifyCamera));
        CommandBindings.Add(new CommandBinding(EditCameraPin, EditCameraAtPoint, CanModifyCamera));

        // Not awaited: the constructor continues while the feature check runs, and the commands
        // stay disabled until the cached result arrives and requery is triggered.
        UpdateCanModifyCamera();

        NavigationButton.DataContextChanged += OnNavigationButtonDataContextChanged;

        DataContextChanged += OnDataContextChanged;

        // The pin layer needs a map, so it is built when BasicMap reports the map as initialized.
        BasicMap.MapInitialized += InitializeCameraPinLayer;

        MapView.MouseDown += SingleClickEventHandler;
        MapView.MouseDoubleClick += DoubleClickEventHandler;
        // Taps are marked handled and do nothing; selection and placement come from the WPF
        // MouseDown and MouseDoubleClick handlers instead.
        MapView.GeoViewDoubleTapped += DoNothingHandler;
        MapView.GeoViewTapped += DoNothingHandler;


        // F5 is marked handled; the |= leaves any earlier Handled value of other keys as it was.
        MapView.PreviewKeyDown += (_, e) => e.Handled |= e.Key is Key.F5;


        // After each navigation the view model stores a snapshot of where the map is now.
        MapView.NavigationCompleted += (_, _) => { ViewModel.CurrentViewpointSnapshot = MapViewpointData.Read(MapView); };
    }

    /// <summary>
    /// The deferral is held for the whole method, so the sender waits until SnapshotBuffer has been
    /// set.
    /// </summary>
    private async void ReceivePreviewAnnotationFiltersMessage(object recipient, PreviewAnnotationFiltersMessage message)
    {
        using var deferral = message.GetDeferral();

        var snapshot = await CaptureMapSnapshotAsync();

        message.SnapshotBuffer = new BitmapSnapshotBuffer(snapshot);
    }

    /// <summary>
    /// Unsubscribes first so the pin layer is created at most once, even if MapInitialized fires
    /// again. The clustering flag is copied after creation because changes made earlier had no
    /// manager to reach.
    /// </summary>
    private async void InitializeCameraPinLayer(object sender, Map map)
    {
        // Add the camera pin layer to the map
        BasicMap.MapInitialized -= InitializeCameraPinLayer;

        CameraPinManager = await CameraPinManager.CreateCameraPinManagerAsync(ViewModel.Cameras);

        if (MapView.GraphicsOverlays is { } overlays)
            overlays.Add(CameraPinManager.GraphicsOverlay);

        CameraPinManager.IsClusteringEnabled = IsCameraPinClusteringEnabled;
    }

    /// <summary>
    /// The playback messages are keyed by the playback view model's MessengerId, so only that
    /// channel's messages arrive here; when the data context changes, the old token is unregistered
    /// and the new one registered.
    /// </summary>
    private void OnNavigationButtonDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is ProjectMapPlaybackViewModel old)
        {
            Messenger.Unregister<SnapToMessage, Guid>(this, old.MessengerId);
            Messenger.Unregister<GoToViewModel, Guid>(this, old.MessengerId);
            Messenger.Unregister<StepIntervalViewModel, Guid>(this, old.MessengerId);
        }

        if (e.NewValue is ProjectMapPlaybackViewModel view)
        {
            Messenger.Register<ProjectMapTabView, SnapToMessage, Guid>(this, view.MessengerId, (x, m) => { x.ReceiveSnapToMessage(m); });

            Messenger.Register<ProjectMapTabView, GoToViewModel, Guid>(this,
                view.MessengerId,
                (x, m) => { x.ReceiveGoToMessage(m); });

            Messenger.Register<ProjectMapTabView, StepIntervalViewModel, Guid>(this,
                view.MessengerId,
                (x, m) => { x.ReceiveStepIntervalMessage(m); });
        }
    }

    /// <summary>
    /// Dispatcher.Invoke runs the dialog update on the UI thread and blocks the sending thread
    /// until the dialog is open.
    /// </summary>
    private void ReceiveGoToMessage(GoToViewModel message)
    {
        Dispatcher.Invoke(() =>
        {
            GoToDialog.DataContext = message;
            GoToDialog.IsOpen = true;
        });
    }

    private void ReceiveStepIntervalMessage(StepIntervalViewModel message)
    {
        Dispatcher.Invoke(() =>
        {
            StepIntervalDialog.DataContext = message;
            StepIntervalDialog.IsOpen = true;
        });
    }

    /// <summary>
    /// A snap request closes both the go-to and step-interval dialogs.
    /// </summary>
    private void ReceiveSnapToMessage(SnapToMessage message)
    {
        StepIntervalDialog.IsOpen = GoToDialog.IsOpen = false;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        CenterMapOnCameras(ViewModel.Cameras);
    }

    /// <summary>
    /// Builds one envelope over every camera with a usable map point. The first point seeds a
    /// zero-size envelope and is then unioned with itself harmlessly. For example, points at (2, 5)
    /// and (4, 1) give the envelope x 2–4, y 1–5. With no such camera the view is left unchanged. A
    /// loaded, visible map zooms to the envelope with 50 units of padding; otherwise the envelope
    /// becomes BasicMap.InitialGeometry.
    /// </summary>
    private void CenterMapOnCameras(IReadOnlyList<CameraViewModel> viewModelCameras)
    {
        EnvelopeBuilder? builder = null;
        foreach (var gps in viewModelCameras.Select(x => x.GpsData))
        {
            if (gps is null)
                continue;
            if (gps.GetMapPoint() is not { } point)
                continue;
            builder ??= new EnvelopeBuilder(point, 0D, 0D);
            builder.UnionOf(point);
        }

        if (builder is null)
            return;

        if (MapView is not null && MapView.IsLoaded && IsVisible)
        {
            // Not awaited; the zoom continues after this method returns.
            MapView.SetViewpointGeometryAsync(builder.ToGeometry(), 50d);
        }
        else
        {
            BasicMap.InitialGeometry = builder.ToGeometry();
        }
    }

    /// <summary>
    ///     Resets the mapping element back to it's initial state.
    /// </summary>
    private void ResetMap(object recipient, ClearProjectMapMessage message)
    {
        Dispatcher.Invoke(() => { ViewModel.Reset(); });
    }

    /// <summary>
    /// Recentres now and remembers the camera so that its next GPS change recentres once more.
    /// </summary>
    private void CameraPlaybackStarted(object recipient, BeginCameraPlayback message)
    {
        _CameraToMove = message.Camera;

        MoveMapToCamera(message.Camera);
    }

    private CameraViewModel _CameraToMove;

    /// <summary>
    /// Only the camera that started playback is followed, and only for one update, because the
    /// field is cleared afterwards.
    /// </summary>
    private void OnCameraGpsLocationChanged(object recipient, CameraGpsLocationChanged message)
    {
        if (_CameraToMove is not null && _CameraToMove == message.Camera)
        {
            MoveMapToCamera(message.Camera);

            _CameraToMove = null;
        }
    }

    /// <summary>
    /// ConfigureAwait(true) resumes on the UI thread, where the field is read and
    /// InvalidateRequerySuggested makes WPF query the command states again.
    /// </summary>
    private async Task UpdateCanModifyCamera()
    {
        _CanModifyCameraCache = await FeatureManager.IsEnabledAsync(Feature.RequireFullApp).ConfigureAwait(true);

        CommandManager.InvalidateRequerySuggested();
    }

    /// <summary>
    /// Needs both the full-app feature and a camera as the command parameter.
    /// </summary>
    private void CanModifyCamera(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = _CanModifyCameraCache && e.Parameter is CameraViewModel;
    }

    /// <summary>
    /// Selecting is offered only for a camera that is not already selected.
    /// </summary>
    private void CanSelectCamera(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = e.Parameter is CameraViewModel vm && !vm.IsSelected;
    }

    private static void DoNothingHandler(object sender, GeoViewInputEventArgs e)
    {
        e.Handled = true;
    }

    /// <summary>
    /// Only a left double-click with editing allowed places a camera. If the screen point has no
    /// GPS location nothing is added, but the click is still handled.
    /// </summary>
    private void DoubleClickEventHandler(object sender, MouseButtonEventArgs e)
    {
        if (_CanModifyCameraCache is false)
            return;

        switch (e.ChangedButton)
        {
            case MouseButton.Left:
                var point = e.GetPosition(MapView);

                if (MapView.ScreenToGpsLocation(point) is { } location)
                    ViewModel.OnMapDoubleTapped(location);
                e.Handled = true;
                break;
            case MouseButton.Right:
            default:
                return;
        }
    }

    /// <summary>
    /// The pin under the pointer is selected only when exactly one camera is found; overlapping
    /// pins are left to the context menu.
    /// </summary>
    private async void SingleClickEventHandler(object sender, MouseButtonEventArgs e)
    {
        switch (e.ChangedButton)
        {
            case MouseButton.Left:
                var point = e.GetPosition(MapView);

                // find if we clicked on a graphic or not

                if (await GetCamerasAt(point) is { } identifiedItems && identifiedItems.Count is 1)
                {
                    if (identifiedItems[0] is { } item)
                    {
                        item.IsSelected = true;
                    }
                }

                e.Handled = true;

                break;
            default:
                return;
        }
    }

    /// <summary>
    ///     Returns a List of CameraViewModel based on the click location
    /// </summary>
    private async Task<List<CameraViewModel>> GetCamerasAt(Point point)
    {
        // Tolerance around the point, in device-independent pixels, used when the pin overlay is
        // searched.
        var tolerance = 10d;

        var overlay = CameraPinManager?.GraphicsOverlay;

        if (overlay is null)
            return [];

        var results = await MapView.IdentifyGraphicsOverlayAsync(overlay, point, tolerance, false, -1);

        return GetCamerasFromElements(results.GeoElements);
    }

    /// <summary>
    /// Aggregate passes one list through AddCameraForElement, keeping camera pins in the order the
    /// search returned them and skipping every other element.
    /// </summary>
    private List<CameraViewModel> GetCamerasFromElements(IEnumerable<GeoElement> elements)
    {
        return elements.Aggregate(new List<CameraViewModel>(), AddCameraForElement);
    }

    /// <summary>
    ///     Adds the camera whose pin is the given map element; elements that are not camera pins are
    ///     skipped.
    /// </summary>
    private List<CameraViewModel> AddCameraForElement(List<CameraViewModel> cameras, GeoElement element)
    {
        // The attribute value comes back as an object, so the static Equals compares it with each
        // boxed camera Id by value, not by reference.
        if (element.Attributes.TryGetValue(CameraPinManager.IdFieldName, out var id)
            && ViewModel.Cameras.FirstOrDefault(c => Equals(c.Id, id)) is { } camera)
        {
            cameras.Add(camera);
        }

        return cameras;
    }

    /// <summary>
    /// The command parameter is the camera picked from the context menu; non-camera parameters are
    /// ignored.
    /// </summary>
    private void EditCameraAtPoint(object sender, ExecutedRoutedEventArgs executedRoutedEventArgs)
    {
        if (executedRoutedEventArgs.Parameter is CameraViewModel c)
            ViewModel.AddCameraMap(c);
    }

    private void DeleteCameraAtPoint(object sender, ExecutedRoutedEventArgs executedRoutedEventArgs)
    {
        if (executedRoutedEventArgs.Parameter is CameraViewModel c)
            ViewModel.RemoveCamera(c);
    }

    private void SelectCamera(object sender, ExecutedRoutedEventArgs executedRoutedEventArgs)
    {
        if (executedRoutedEventArgs.Parameter is CameraViewModel c)
            c.IsSelected = true;
    }

    /// <summary>
    /// Choosing a camera in the tree recentres the map on it, if it has GPS data.
    /// </summary>
    private void TreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        if (e.NewValue is CameraViewModel vm)
        {
            MoveMapToCamera(vm);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Keys typed into text boxes are left alone. Without the full-app feature every key goes to
    /// the view model. With it, Delete and Backspace remove the selected cameras and are handled,
    /// and any other key still goes to the view model.
    /// </summary>
    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.OriginalSource is TextBox)
            return;

        if (_CanModifyCameraCache is false)
        {
            ((IHandleKeyPress)ViewModel).OnKeyPress(e);
            return;
        }

        Action? fx = null;

        switch (e.Key)
        {
            case Key.Delete:
            case Key.Back:
                fx = RemoveSelectedCameras;
                break;
        }

        if (fx is not null)
        {
            fx();
            e.Handled = true;
            return;
        }

        ((IHandleKeyPress)ViewModel).OnKeyPress(e);
    }

    /// <summary>
    /// Cameras without GPS data leave the map where it is.
    /// </summary>
    private void MoveMapToCamera(CameraViewModel camera)
    {
        if (camera.GpsData is not null)
            UpdateUIFromGps(camera.GpsData);
    }

    /// <summary>
    /// Keeps the current scale unless it is NaN (nothing drawn yet), in which case the GPS scale is
    /// used, and Math.Min caps the result at 2000. For example, a current scale of 50000 becomes
    /// 2000, while 500 stays 500. The two-second animated move is not awaited.
    /// </summary>
    private void UpdateUIFromGps(MapGps gps)
    {
        if (MapView is not null)
        {
            var centerPoint = new Viewpoint(gps.Latitude,
                gps.Longitude,
                Math.Min(double.IsNaN(MapView.MapScale) ? gps.Scale : MapView.MapScale, 2000d));

            MapView.SetViewpointAsync(centerPoint, TimeSpan.FromSeconds(2));
        }
    }

    private void CameraSelected(object recipient, CameraSelectedMessage message)
    {
        CameraSelected(message.Camera);
    }

    private void CameraSelected(CameraViewModel? camera)
    {
        if (camera is not null)
        {
            MoveMapToCamera(camera);
        }
    }

    /// <summary>
    /// The player is stopped only when the message asks for it.
    /// </summary>
    private void RemoveCamera(object recipient, CameraRemovedMessage removedMessage)
    {
        if (removedMessage.ResetVideoPlayer)
            VideoPlayer.Stop();
    }

    private void RemoveSelectedCameras()
    {
        ViewModel.RemoveSelectedCameras();
    }

    /// <summary>
    /// Fills the menu from the camera pins under the pointer: the actions of a single camera, or
    /// the cameras to choose from when pins overlap.
    /// </summary>
    private async void ContextMenu_OnOpened(object sender, RoutedEventArgs e)
    {
        if (sender is not ContextMenu menu)
            return;

        var cameras = await GetCamerasAt(Mouse.GetPosition(MapView));
        menu.Tag = cameras;
        menu.ItemsSource = cameras.Count == 1
            ? new object[] { new PlayCameraMenuItem(cameras[0]), new EditCameraMenuItem(cameras[0]), new DeleteCameraMenuItem(cameras[0]) }
            : cameras;
    }

    private void ContextMenu_OnClosed(object sender, RoutedEventArgs e)
    {
        if (sender is ContextMenu menu)
            menu.Tag = null;
    }

    /// <summary>
    /// The deferral holds the sender until the export ends. Cancellation before or during the
    /// export sets the Cancelled state. An AggregateException is flattened so that each inner error
    /// is logged, while any other exception is logged once; both failure paths set Failure and show
    /// an error dialog.
    /// </summary>
    private async void OnCaptureMapVideoMessage(object recipient, CaptureMapVideoMessage message)
    {
        using var deferral = message.GetDeferral();

        try
        {
            var token = message.Token;

            token.ThrowIfCancellationRequested();

            await CaptureMapVideoAsync(message).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            message.Progress.State = ProgressState.Cancelled;
        }
        catch (AggregateException x)
        {
            message.Progress.State = ProgressState.Failure;

            foreach (var ex in x.Flatten().InnerExceptions)
            {
                Logger.LogError(ex, "Error creating export video");
            }

            await ShowErrorMessage();
        }
        catch (Exception ex)
        {
            message.Progress.State = ProgressState.Failure;

            Logger.LogError(ex, "Error creating export video");

            await ShowErrorMessage();
        }

        return;

        async Task ShowErrorMessage()
        {
            var dialogService = Locator.GetRequiredService<IDialogService>();

            var localizer = Locator.GetRequiredService<ILocalizer>();

            await dialogService.ShowMessageAsync(localizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
                localizer.GetString(LocalizationKey.ProjectMap_ExportClip_ErrorMessage));
        }
    }

    /// <summary>
    /// Dispatcher.Invoke returns the Task of the async lambda, and that Task is awaited, so the
    /// whole export runs on the UI thread. Progress moves to 30 after the map check, 40 before
    /// rendering, 50 after rendering and 100 after the final combine.
    /// </summary>
    private async Task CaptureMapVideoAsync(CaptureMapVideoMessage message)
    {
        await Dispatcher.Invoke(async () =>
            {
                if (MapView.Map is null)
                    throw new ArgumentException("Map View has no map when attempting to capture Map Video");

                message.Progress.Progress = 30;

                OpenCvSharp.Mat? annotationMat = null;

                // Animated dynamic annotations are hidden while the canvas is rendered, then made
                // visible again. The render is saved to the temporary file and read back as an
                // OpenCV matrix with ImreadModes.Unchanged, which keeps any alpha channel.
                if (MapAnnotationCanvas.HasAnnotations)
                {
                    var setDynamicAnnotationToIsVisibleTrue =
                        MapAnnotationCanvas.HideAnimatedDynamicAnnotations();

                    // Capture screenshot of annotations
                    var annotationsImage = new RenderTargetBitmap((int)MapAnnotationCanvas.ActualWidth,
                        (int)MapAnnotationCanvas.ActualHeight,
                        96,
                        96,
                        PixelFormats.Pbgra32);
                    annotationsImage.Render(MapAnnotationCanvas);
                    annotationsImage.Save(message.TempAnnotations);

                    annotationMat = new OpenCvSharp.Mat(message.TempAnnotations.FullName, OpenCvSharp.ImreadModes.Unchanged);

                    // Set the dynamic annotations back to visible
                    setDynamicAnnotationToIsVisibleTrue.ForEach(x => x.IsVisible = true);
                }

                // Set us clip target to the current viewpoint.
                var viewpoint =
                    MapView.GetCurrentViewpoint(ViewpointType.CenterAndScale) ??
                    throw new InvalidOperationException(
                        $"{nameof(MapView.GetCurrentViewpoint)} was unable to get the current viewpoint.");

                CaptureVideoWindow? captureVideoWindow = null;

                try
                {
                    // create a second window to render the export using a copy of the map.
                    captureVideoWindow = new CaptureVideoWindow
                    {
                        MapView =
                        {
                            Height = MapView.ActualHeight,
                            Width = MapView.ActualWidth,
                            Map = MapView.Map.Clone(),
                        },
                    };

                    captureVideoWindow.MapView.Map.OperationalLayers.Clear();

                    // Replaces every overlay of the copy with one holding a graphic of the
                    // selected camera. This throws, and the export ends as a failure, when no
                    // camera is selected or the camera has no GPS data.
                    var selectedGraphic = GetCarKeySelectedGeometryGraphic(captureVideoWindow);

                    captureVideoWindow.Show();

                    // The loop waits at least 10 ms after the viewpoint is set, then keeps polling
                    // until the copy's drawing is no longer in progress, so rendering starts from
                    // a finished frame.
                    await captureVideoWindow.MapView.SetViewpointAsync(viewpoint);

                    // Delay until drawing completes.
                    do
                    {
                        await Task.Delay(10);
                    } while (captureVideoWindow.MapView.DrawStatus == DrawStatus.InProgress);

                    // Begin actual rendering.

                    message.Progress.Progress = 40;

                    await ProjectMapClipService.RenderProjectMapVideoAsync(message,
                        captureVideoWindow.MapView,
                        selectedGraphic);
                }
                finally
                {
                    // The export window is closed even when rendering throws.
                    captureVideoWindow?.Close();
                }

                message.Progress.Progress = 50;

                // annotationMat is null when the canvas had no annotations; it is disposed only
                // after the final video is combined.
                await ViewModel.CombineAndRenderOutputVideoAsync(message, annotationMat);

                annotationMat?.Dispose();

                message.Progress.Progress = 100;
            },
            DispatcherPriority.Normal,
            message.Token);

        return;

        Graphic GetCarKeySelectedGeometryGraphic(CaptureVideoWindow captureVideoWindow)
        {
            var camera = ViewModel.SelectedCamera;

            var gps = camera?.GpsData ??
                      throw new ArgumentException(
                          $"CAN NOT CREATE SELECTED {nameof(Graphic)} WHEN NULL {nameof(MapGps)}");

            var overlay = new GraphicsOverlay();

            var graphic = new Graphic(gps.GetMapPoint(), CaptureVideoWindow.DefaultSelectedSymbol(camera.Color));

            overlay.Graphics.Add(graphic);

            captureVideoWindow.MapView.GraphicsOverlays = [overlay];

            return graphic;
        }
    }

    /// <summary>
    /// The seek is awaited, so a failure surfaces inside this async void handler.
    /// </summary>
    private async void OnSelectFrame(object sender, SelectProjectMapFrameMessage message)
    {
        await SelectFrame(message.Frame).ConfigureAwait(false);
    }

    /// <summary>
    ///     Moves the player to the frame chosen on the map.
    /// </summary>
    private Task SelectFrame(INPUT.Lib.Models.Framing.Frame frame)
        => Dispatcher.Invoke(() => VideoPlayer.Seek(TimeSpan.FromSeconds(frame.AdjustedTimePosition ?? 0), true));

    /// <summary>
    ///     Shows the camera's saved zoom on the player.
    /// </summary>
    private void OnApplyCameraViewport(object recipient, ApplyCameraViewportMessage message)
        => Dispatcher.Invoke(() => VideoPlayer.ZoomTo(message.Viewport));

    /// <summary>
    ///     Saves the annotation canvas, at its on-screen size, as a PNG image at the requested path.
    /// </summary>
    private async void CaptureMapAnnotations(object recipient, CaptureMapAnnotationsMessage message)
    {
        // The deferral holds the sender until the PNG has been written. File.Create overwrites an
        // existing file, and the canvas size is truncated to whole pixels.
        using var deferral = message.GetDeferral();

        await Dispatcher.InvokeAsync(() =>
        {
            var bitmap = new RenderTargetBitmap((int)MapAnnotationCanvas.ActualWidth,
                (int)MapAnnotationCanvas.ActualHeight,
                96d,
                96d,
                PixelFormats.Pbgra32);
            bitmap.Render(MapAnnotationCanvas);

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using var stream = System.IO.File.Create(message.FilePath);
            encoder.Save(stream);
        });
    }

    /// <summary>
    ///     A stream dropped on the map becomes a camera; without a location of its own it is placed
    ///     where it was dropped.
    /// </summary>
    private void FileDroppedOnMap(object recipient, FileDroppedOnMapMessage message)
    {
        // Only stream inputs become cameras; other dropped nodes are ignored.
        if (message.InputNode is not StreamInputNode stream)
            return;

        Dispatcher.Invoke(() =>
        {
            var camera = ViewModel.AddNewCamera(stream);
            // Location data the new camera already has is kept. The drop point is projected to
            // WGS84, so Y is the latitude and X the longitude. The scale is the current map scale
            // capped at 2000, or 2000 when the scale is NaN.
            if (camera.GpsData is null
                && MapView.ScreenToLocation(message.DropPosition) is { } location
                && GeometryEngine.Project(location, SpatialReferences.Wgs84) is MapPoint point)
            {
                camera.GpsData = new MapGps(point.Y, point.X, Math.Min(double.IsNaN(MapView.MapScale) ? 2000 : MapView.MapScale, 2000));
            }
        });
    }

    /// <summary>
    ///     Exports the map as it is drawn now.
    /// </summary>
    private async Task<ImageSource> ExportMapImageAsync()
    {
        // ConfigureAwait(true) keeps both steps on the UI thread, since the resulting ImageSource
        // is used in WPF elements.
        var image = await MapView.ExportImageAsync().ConfigureAwait(true);
        return await image.ToImageSourceAsync().ConfigureAwait(true);
    }

    private void VideoPlayer_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Records the player's size on each change, but only when the DataContext is the map view
        // model.
        if (DataContext is ProjectMapViewModel viewModel)
            viewModel.LastKnownPlayerSize = e.NewSize;
    }

    /// <summary>
    ///     Renders the exported map image, the video player and the annotation canvas into one image.
    /// </summary>
    private async Task<RenderTargetBitmap> CaptureMapSnapshotAsync()
    {
        // The map is first exported as a static image. The player and canvas are painted through
        // VisualBrushes, and all three are sized like their on-screen elements. The window is
        // shown so that layout gives Root its actual size before it is rendered and closed.
        var mapImage = await ExportMapImageAsync().ConfigureAwait(true);

        var captureWindow = new CaptureWindow();

        captureWindow.BasicMap.Source = mapImage;

        BindSize(captureWindow.BasicMap, BasicMap);

        CopyVisual(captureWindow.VideoPlayer, VideoPlayer);

        CopyVisual(captureWindow.MapAnnotationCanvas, MapAnnotationCanvas);

        captureWindow.Show();

        var renderTargetBitmap = new RenderTargetBitmap((int)captureWindow.Root.ActualWidth,
            (int)captureWindow.Root.ActualHeight,
            96d,
            96d,
            PixelFormats.Pbgra32);
        renderTargetBitmap.Render(captureWindow.Root);

        captureWindow.Close();

        return renderTargetBitmap;
    }

    private static void CopyVisual(Border captureElement, FrameworkElement sourceElement)
    {
        // A VisualBrush paints the source element live instead of copying it, so the capture shows
        // whatever the source displays when it is rendered.
        captureElement.Background = new VisualBrush(sourceElement);

        BindSize(captureElement, sourceElement);
    }

    private static void BindSize(FrameworkElement captureElement, FrameworkElement sourceElement)
    {
        // Width and Height follow the rendered size of the source element, so the capture
        // element takes the same dimensions as on screen.
        captureElement.SetBinding(FrameworkElement.WidthProperty, new Binding(nameof(FrameworkElement.ActualWidth)) { Source = sourceElement });
        captureElement.SetBinding(FrameworkElement.HeightProperty, new Binding(nameof(FrameworkElement.ActualHeight)) { Source = sourceElement });
    }
}
