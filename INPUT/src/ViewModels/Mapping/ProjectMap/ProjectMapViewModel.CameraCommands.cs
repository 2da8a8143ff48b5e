/*
 * Implements the project map's camera commands: adding and selecting cameras for input nodes,
 * playing, editing and removing them, setting clip mark-in and mark-out points, rendering clips,
 * capturing the map to an image file and previewing annotation filters. Selection state lives in
 * SelectedCamera, and its change hooks push the camera to the map canvas, sync each camera's
 * IsSelected flag, move the PropertyChanged subscription from the old camera to the new one and
 * refresh the timeline marks. Most commands report results to the rest of the app through
 * WeakReferenceMessenger messages such as MapClipsUpdatedMessage. The mark commands act only when
 * a camera is selected and has at least one selected input node.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.Messages;
using INPUT.Lib.Models;
using INPUT.Lib.Services;
using INPUT.Services;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Mapping.ProjectMap;
using System.IO;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public partial class ProjectMapViewModel : ObservableObject, IProjectMapSaveData, IHandleKeyPress
{
    [RelayCommand]
    private void AddCamera(StreamInputNode? n)
    {
        if (n is null)
            return;

        // Reuses the camera that already holds a node with n's Id; otherwise a new camera is
        // initialized, added and selected.
        var matchedCamera = Cameras.FirstOrDefault(c => c.InputNodes.Any(node => node.Id == n.Id));

        if (matchedCamera is null)
        {
            matchedCamera = new CameraViewModel();
            matchedCamera.InitProject();
            Cameras.Add(matchedCamera);
            SelectedCamera = matchedCamera;
        }
        else
        {
            // Setting SelectedCamera to the value it already holds raises no change hooks, so
            // IsSelected is set here directly.
            SelectedCamera = matchedCamera;
            SelectedCamera.IsSelected = true;
        }

        // The player jumps to the start date, with the time of day dropped by .Date, only when no
        // camera is playing and the selected camera offers an ImageryPicturesInTimeAndSpaceFilter.
        if (Cameras.All(c => c.IsPlaying is false) && SelectedCamera.AvailableFilters.Any(f => f is ImageryPicturesInTimeAndSpaceFilter))
            WeakReferenceMessenger.Default.Send(new MapPlayerToDateTimeRequest(SelectedCamera.StartTime.Date));

        WeakReferenceMessenger.Default.Send(new MapClipsUpdatedMessage());
    }

    [RelayCommand]
    private async Task Capture()
    {
        // The directory is asked for once and cached in CaptureDirectory, so later captures reuse
        // it without a dialog.
        DirectoryInfo captureDir = EnsureCaptureDirectory();
        if (!captureDir.Exists)
            return;

        string fileName = TokenRelayMixin.GetFilename(TilesOptions.CaptureFilenameTemplate);
        // The output size comes from TilesOptions, and NewFileInfoWithNoCollision picks a name
        // that does not clash with an existing file in the directory.
        await Map.CaptureMapToSizeInPixels(new Size(TilesOptions.CaptureWide, TilesOptions.CaptureHigh), 300.0,
            new FileInfo(captureDir.NewFileInfoWithNoCollision(fileName).FullName));

        DirectoryInfo EnsureCaptureDirectory() => CaptureDirectory ??= DialogService.GetDirectoryFromUser();
    }

    /// <summary>
    /// Uses the same lazy caching as the local function in Capture.
    /// </summary>
    private DirectoryInfo GetCaptureDirectory()
    {
        CaptureDirectory ??= DialogService.GetDirectoryFromUser();
        return CaptureDirectory;
    }

    /// <summary>
    /// True only when neither the file date nor the original date can be read from the node
    /// metadata.
    /// </summary>
    static bool IsNodeWithoutDateTime(BaseInputNode n) =>
    n.NodeMetadata.GetFileDateTime() is null &&
    n.NodeMetadata.GetOriginalDateTime() is null;

    private CameraViewModel? ClearSelectedCamera()
    {
        CameraViewModel? camera = null;
        // Setting SelectedCamera to null runs the change hooks below, which clear every camera's
        // IsSelected flag and detach the property-changed handler.
        SelectedCamera = null;
        return camera;
    }

    private void DeleteCamera(CameraViewModel c)
    {
        Cameras.Remove(c);
    }

    /// <summary>
    /// When the two values are equal, SmallestOf and GreatestOf both return second.
    /// </summary>
    static DateTime SmallestOf(DateTime first, DateTime second) => first < second ? first : second;

    static DateTime GreatestOf(DateTime first, DateTime second) => first > second ? first : second;
    
    /// <summary>
    /// This runs before the new value is stored, so the map canvas gets the camera before the
    /// Changed hooks run.
    /// </summary>
    partial void OnSelectedCameraChanging(CameraViewModel? value)
    {
        MapCanvasViewModel.Camera = value;
    }

    partial void OnSelectedCameraChanged(CameraViewModel? value)
    {
        // At most one camera ends with IsSelected set: the one that is reference-equal to the new
        // value.
        foreach (CameraViewModel camera in Cameras) 
            camera.IsSelected = ReferenceEquals(value, camera);
    }


    partial void OnSelectedCameraChanged(CameraViewModel? oldValue, CameraViewModel? newValue)
    {
        // Moving the handler means only the current selection's property changes reach
        // SelectedCameraOnPropertyChanged.
        oldValue?.PropertyChanged -= SelectedCameraOnPropertyChanged;
        newValue?.PropertyChanged += SelectedCameraOnPropertyChanged;
        
        UpdateMarksOnTimeLine();
    }

    /// <summary>
    /// The method is static, so it reads the cameras from the ProjectMapViewModel resolved from
    /// Locator and replies with clones rather than the live objects.
    /// </summary>
    private static void OnMapPlayerTimestampChanged(object _, MapPlayerTimestampChanged m) => m.Reply(new()
    {
        Cameras = Locator.GetRequiredService<ProjectMapViewModel>().Cameras.ToClones(),
        SelectedCamera = Locator.GetRequiredService<ProjectMapViewModel>().SelectedCamera?.Clone()
    });
    
    [RelayCommand]
    private async Task EditCamera(CameraViewModel? camera)
    {
        // With no camera passed, the user picks one from the cameras' GPS locations; a cancelled
        // prompt yields null.
        camera ??= await Cameras.Select(c => c.GpsData.Location).PromptUserForCamera(DialogService);

        if (camera is null)
            return;

        camera.IsEditing = true;
    }

    [RelayCommand]
    private void AcceptEdit(CameraViewModel c) => c.IsEditing = false;

    [RelayCommand]
    private void RemoveCamera(CameraViewModel? c) => DeleteCamera(c ?? SelectedCamera);

    [RelayCommand]
    private async Task PlayCamera(CameraViewModel? camera)
    {
        if (camera is null)
            return;

        EnsureCameraInitialized(camera);

        // The first filter is wired to this view model's operation mode and map before
        // CameraPlayMessage is sent.
        var filter = camera.Filters.FirstOrDefault();
        if (filter is not null)
        {
            filter.MapOperationModeViewModel = MapOperationModeViewModel;
            filter.Map = Map;
        }

        WeakReferenceMessenger.Default.Send(new CameraPlayMessage(this, camera));
        // IsTimelineOpen takes the value of IsPlaying as it stands after the message has been
        // sent.
        camera.IsTimelineOpen = MapOperationModeViewModel.IsPlaying;
    }

    [RelayCommand]
    private async Task ClearClipMarks()
    {
        CameraViewModel? camera = GetSelectedCameraOrBail();
        if (camera is null)
            return;
        
        // Nothing is cleared unless the confirmation dialog returns Ok.
        if (!(await DialogService.ConfirmRemoveAsync())
            .Equals(DialogResult.Ok))
            return;

        camera.MarkIn = null;
        camera.MarkOut = null;
        // The date range is rebuilt from the input nodes and the visual end is reset to the
        // camera's EndTime.
        camera.DateRange = camera.InputNodes.ToDateRange();
        camera.TimelineManager.VisualEndTime = camera.EndTime;

        WeakReferenceMessenger.Default.Send(new MapClipsUpdatedMessage());
    }

    /// <summary>
    /// Returns null when no camera is selected or when the selected camera has no selected input
    /// node.
    /// </summary>
    private CameraViewModel? GetSelectedCameraOrBail()
    {
        if (!CameraIsSelected())
            return null;

        CameraViewModel? camera = SelectedCamera;
        if (camera is null)
            return null;

        if (!camera.InputNodes.Any(n => n.Selected))
            return null;

        return camera;
    }

    [RelayCommand]
    private async Task HandleMarkOut()
    {
        if (GetSelectedCameraOrBail() is not { } camera)
            return;

        DateTime? markOut = camera.GetPlayerTime();
        DateTime? markIn = camera.MarkIn;

        // If the new mark-out is earlier than the existing mark-in, the two are swapped and a chat
        // message is sent; for example, player 10:05 with mark-in 10:10 gives in 10:05 and out
        // 10:10. A null on either side means no swap.
        if (markOut is { } outValue && markIn is { } inValue && outValue < inValue)
        {
            WeakReferenceMessenger.Default.Send(new ChatMessage(UiStrings.ChatProcessingCredits));
            (markIn, markOut) = (markOut, markIn);
        }
        camera.MarkIn = markIn;
        camera.MarkOut = markOut;

        WeakReferenceMessenger.Default.Send(new MapClipsUpdatedMessage());
    }

    [RelayCommand]
    private async Task HandleMarkIn()
    {
        if (GetSelectedCameraOrBail() is not { } camera)
            return;

        DateTime? inTime = camera.GetPlayerTime();
        DateTime? outTime = camera.MarkOut;

        // This mirrors HandleMarkOut: a mark-in later than the existing mark-out is swapped so
        // that MarkIn stays no later than MarkOut.
        if (inTime is { } inValue && outTime is { } outValue && inValue > outValue)
        {
            WeakReferenceMessenger.Default.Send(new ChatMessage(UiStrings.ChatProcessingCredits));
            (inTime, outTime) = (outTime, inTime);
        }

        camera.MarkIn = inTime;
        camera.MarkOut = outTime;

        WeakReferenceMessenger.Default.Send(new MapClipsUpdatedMessage());
    }

    [RelayCommand(CanExecute = nameof(CanCreateNewClip))]
    private async Task HandleNewClip(WpfSizeAndViewport? wsv)
    {
        if (SelectedCamera is not { } camera)
            return;

        // Runs only when CanCreateNewClip allows it, and renders the selected camera's clip
        // through ClipRenderingMixin.
        await ClipRenderingMixin.RenderClip(camera, DialogService);
    }

    [RelayCommand]
    private async Task PreviewAnnotationFilters(MapAnnotationViewModel? annotation)
    {
        // Returns when the annotation is null, has no filters or when no camera is selected.
        if (annotation is null
            || annotation.Filters is not { Count: > 0 }
            || CameraIsNotInSelected(out CameraViewModel selectedCamera))
            return;

        EnsureCameraInitialized(selectedCamera);

        var filter = annotation.Filters.First();
        filter.MapOperationModeViewModel = MapOperationModeViewModel;
        filter.Map = Map;

        // All cameras are replaced by one preview camera that spans the annotation's date range,
        // or the selected camera's when that is null, and carries only the annotation's first
        // filter.
        Cameras.Clear();
        var camera = new CameraViewModel()
        {
            DateRange = annotation.DateRange ?? selectedCamera.DateRange,
        };
        camera.InitProject();
        camera.TimelineManager.VisualEndTime = camera.EndTime;
        camera.Filters.Add(filter);
        Cameras.Add(camera);

        // The player is moved to the preview's start date, then a clip operation is requested for
        // the preview camera.
        WeakReferenceMessenger.Default.Send(new MapPlayerToDateTimeRequest(camera.StartTime.Date));
        WeakReferenceMessenger.Default.Send(new MapClipOperationRequest(new(camera)));
    }

    [RelayCommand]
    private void GoToStartOfAnnotation(MapAnnotationViewModel? annotation)
    {
        // The map animates to the annotation over one second using the default animation.
        var options = new GoToOptions
        {
            Duration = TimeSpan.FromSeconds(1),
            Animation = Animation.Default,
            SearchDepth = 16,
            OnlyDynamic = true
        };

        AnnotationMixins.GoToAnnotation(MapCanvasViewModel.MapArea.Map, annotation, options);
    }

    [MemberNotNullWhen(true, nameof(SelectedCamera))]
    private bool CameraIsSelected() => SelectedCamera is not null;

    [MemberNotNullWhen(false, nameof(SelectedCamera))]
    private bool CameraIsNotInSelected(out CameraViewModel camera)
    {
        camera = SelectedCamera!;
        return !CameraIsSelected();
    }
}
