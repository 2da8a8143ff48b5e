/*
 * Exports the selected camera's map view as a video file and handles camera editing and clip
 * marks. CombineAndRenderOutputVideoAsync builds a frame sequence and an annotation list only when
 * a visible animated dynamic annotation exists, runs the combine step on a long-running task, then
 * either muxes audio or copies the temporary file, and finally sends the result as a new file
 * node. The progress value moves from 51 to 80 to 85, and the progress state ends as success,
 * cancellation or failure. The other methods open the camera edit dialog or set clip marks and
 * then refresh the timeline.
 */
using Norderio.Investigate.Player;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using INPUT.Extensions;
using System.Threading.Tasks;
using INPUT.Lib.Services;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;
using OpenCvSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using INPUT.Messages;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Nodes;
using INPUT.Models;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Services;
using INPUT.Properties;
using INPUT.Lib;
using INPUT.Behaviors;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;

using INPUT.Views.Mapping.ProjectMap;
using INPUT.Utilities;
using INPUT.ViewModels.Dialogs;
using Telerik.Windows.Controls.RichTextBox.Commands;
using Microsoft.Web.WebView2.Core;
using Size = OpenCvSharp.Size;
using System.Runtime.CompilerServices;
using Telerik.Windows.Controls.Wizard;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Options;
using INPUT.ViewModels.Settings;
using INPUT.Lib.Indexing;
using System.Numerics;
using System.Text.Json;
using INPUT.Lib.Serialization;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public partial class ProjectMapViewModel
{

    public async Task CombineAndRenderOutputVideoAsync(CaptureMapVideoMessage message, Mat staticAnnotationOverlay)
    {
        try
        {
            if (SelectedCamera != null)
            {
                message.Progress.Progress = 51;
                // Both stay null when no visible animated annotation exists, and the combine
                // service then receives null for both.
                var frameEnumerator = default(IEnumerator<Frame>);
                var annotations = default(List<MapAnnotationViewModel>);

                if (SelectedCamera != null)
                {
                    if (SelectedCamera.Annotations.OfType<DynamicAnnotation>().Any(x => x is { IsAnimated: true, IsVisible: true }))
                    {

                        var startFrame = SelectedCamera.ClipStartFrame;
                        var endFrame = SelectedCamera.ClipEndFrame;

                        // Needs the current file's index, the first stream's index and both clip
                        // bounds; if any is missing, the exception is caught below and reported as
                        // a failure.
                        if (SelectedCamera.PlaybackViewModel.CurrentFile is not { Index: { } index } ||
                            SelectedCamera.FirstStream is not { Stream.Index: var streamIndex } ||
                            startFrame is null || endFrame is null)
                        {
                            throw new InvalidOperationException("Unable to determine playback stream for annotation timeline.");
                        }

                        // SkipWhile drops the start frame and everything before it, while
                        // TakeWhile keeps frames up to and including the end frame: with ordered
                        // frames 1 to 10, a start of 3 and an end of 6, this yields 4, 5 and 6.
                        var frames = index
                            .GetAllStreamFrames(streamIndex)
                            .SkipWhile(f => f <= startFrame)
                            .TakeWhile(f => f <= endFrame);

                        frameEnumerator = frames.GetEnumerator();

                        // ToList materialises the cloned annotations now, before the background
                        // task starts reading them.
                        annotations = SelectedCamera.Annotations
                            .Select(a => a.Clone())
                            .ToList();
                    }
                }

                // A null enumerator is allowed here; C# then skips the Dispose call.
                using (frameEnumerator)
                {
                    // LongRunning asks the scheduler for a dedicated thread for the synchronous
                    // combine call. The token only stops the task from starting if it is already
                    // cancelled. Awaiting the task rethrows any failure into the catch blocks
                    // below.
                    await Task.Factory.StartNew(() =>
                    {
                        ProjectMapClipService.CombineSubclipAndMapVideo(
                            message,
                            staticAnnotationOverlay,
                            frameEnumerator,
                            annotations);
                    }, message.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default)
                        .ConfigureAwait(false);

                    message.Progress.Progress = 80;

                    if (message.AudioSourceFilePath != null)
                    {
                        await ProjectMapClipService.MuxAudioAsync(
                            message.TempCombinedFile,
                            message.TargetFile,
                            message.AudioSourceFilePath,
                            message.AudioClipOffset,
                            message.Token).ConfigureAwait(false);
                    }
                    else
                    {
                        // Without an overwrite flag, File.Copy throws if the target already
                        // exists, and that path ends as a failure.
                        File.Copy(message.TempCombinedFile.FullName, message.TargetFile.FullName);
                    }

                    message.Progress.Progress = 85;

                    // The new node takes the target path and merges in the target metadata before
                    // it is added to the named file list folder.
                    var fileInputNode = new FileInputNode(message.TargetFile.FullName);
                    fileInputNode.NodeMetadata.MergeMetadata(message.TargetMetadata);

                    message.Progress.State = ProgressState.Success;
                    Messenger.Send(new AddNodeMessage(fileInputNode, message.FileListFolderName));
                }
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation sets only the state; it logs nothing and shows no error dialog.
            message.Progress.State = ProgressState.Cancelled;
        }
        catch (AggregateException agg)
        {
            message.Progress.State = ProgressState.Failure;
            // Flatten unwraps nested aggregates so that each inner exception is logged separately
            // before a single error message is shown.
            foreach (var ex in agg.Flatten().InnerExceptions)
                Logger.LogError(ex, "Failed to capture left view video");

            await ShowExportClipErrorMessage();
        }
        catch (Exception ex)
        {
            message.Progress.State = ProgressState.Failure;
            Logger.LogError(ex, "Failed to capture left view video");

            await ShowExportClipErrorMessage();
        }
    }


    public async Task AddCameraMap(CameraViewModel camera)
    {
        if (camera == null)
            return;

        // Only the camera being edited keeps IsEditing set, and the flag is cleared once the
        // dialog closes.
        Cameras.Where(c => c != camera).ForEach(c => c.IsEditing = false);
        camera.IsEditing = true;

        var editCameraDialog = EditCameraDialogViewModelFactory();
        editCameraDialog.LoadCameraData(camera);

        await DialogService.ShowDialog(editCameraDialog).ConfigureAwait(false);

        camera.IsEditing = false;

    }

    private async Task SetMarkIn()
    {
        if (SelectedCamera is not null)
        {
            // The timeline marks are refreshed only after the camera's command has finished; with
            // no selected camera, nothing happens.
            await SelectedCamera.SetClipInCommand.ExecuteAsync(null).ConfigureAwait(false);
            UpdateMarksOnTimeLine();
        }
    }

    private async Task SetMarkOut()
    {
        if (SelectedCamera is not null)
        {
            // This mirrors SetMarkIn but for the clip's out point.
            await SelectedCamera.SetClipOutCommand.ExecuteAsync(null).ConfigureAwait(false);
            UpdateMarksOnTimeLine();
        }
    }

}
