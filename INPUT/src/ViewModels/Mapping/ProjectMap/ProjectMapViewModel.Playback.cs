using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Properties;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;

namespace INPUT.ViewModels.Mapping.ProjectMap;

/// <summary>
/// ViewModel that backs the project map.
/// </summary>
public partial class ProjectMapViewModel : ObservableObject, IProjectMapSaveData, IHandleKeyPress
{
    /// <summary>
    /// Plays the preferred streams for the specified camera.
    /// </summary>
    /// <param name="camera">The camera.</param>
    private async Task PlayCamera(CameraViewModel? camera)
    {
        if (camera is null)
            return;

        // Repeating a play request for the camera already playing does nothing, so playback is not
        // restarted.
        if (camera == PlayingCamera && camera.IsPlaying)
            return;

        // ToList takes a snapshot so awaiting Stop cannot trip over changes to Cameras. Others
        // stop before the new camera starts, so only one camera plays at a time.
        foreach (var item in Cameras.Where(x => x != camera).ToList())
        {
            // Only the camera that was playing hands its map viewport over, so it can be restored
            // later; an empty viewport is skipped so it never overwrites a stored one.
            if (item == PlayingCamera && !MapCanvasViewModel.Viewport.IsEmpty)
                item.Viewport = MapCanvasViewModel.Viewport;

            await item.StopCommand.ExecuteAsync(null).ConfigureAwait(false);
        }

        // PlayingCamera is set before OnPlay, so it names the new camera even while playback is
        // still starting.
        PlayingCamera = camera;
        await camera.OnPlay(CurrentTimestamp).ConfigureAwait(false);
        Messenger.Send(new BeginCameraPlayback(camera));
    }

    /// <summary>
    /// Handles the preview of the effective output filter chain for a specific Annotation.
    /// </summary>
    /// <param name="annotation">The Annotation to preview.</param>
    private async Task HandlePreviewAnnotationFilters(MapAnnotationViewModel? annotation)
    {
        var message = new PreviewAnnotationFiltersMessage();
        Messenger.Send(message);
        // A handler fills in SnapshotBuffer; if no frame is captured it stays null and no dialog
        // is shown.
        await message.WaitAsync().ConfigureAwait(false);

        var snapshotBuffer = message.SnapshotBuffer;
        if (snapshotBuffer is null)
            return;

        var dialog = FilterDialogFactory(annotation, snapshotBuffer);
        await DialogService.ShowDialog(dialog).ConfigureAwait(false);
    }

    /// <summary>
    /// Handles the camera play message.
    /// </summary>
    /// <param name="message">The message.</param>
    private async Task HandleCameraPlay(CameraPlayMessage message) => await PlayCamera(message.Camera).ConfigureAwait(false);

    /// <summary>
    /// Seeks every playing camera to the specified timestamp.
    /// </summary>
    /// <param name="cameraTimestamp">The camera timestamp.</param>
    private async Task HandleCameraRestart(DateTime cameraTimestamp)
    {
        // Cameras that are not playing are left alone.
        var cameras = Cameras.Where(x => x.IsPlaying).ToList();
        foreach (var camera in cameras)
            await camera.OnSeek(cameraTimestamp).ConfigureAwait(false);
    }

    /// <summary>
    /// Shows the error message for a failed clip export.
    /// </summary>
    private async Task ShowExportClipErrorMessage()
    {
        await DialogService
            .ShowMessageAsync(Localizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text), Localizer.GetString(LocalizationKey.ProjectMap_ExportClip_ErrorMessage));
    }
}
