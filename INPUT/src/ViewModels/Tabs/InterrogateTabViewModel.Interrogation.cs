/*
 * Handles the interrogation actions of the tab view model: starting interrogation of the current
 * file node, adding markers, capturing annotated presenter-mode video, and cycling audio or video
 * streams. BeginInterrogation moves the BeingInterrogated state to the current node, clears the
 * selection of nodes that lose it, and then seeks to the focused subclip.
 * CapturePresenterModeVideo sends a message that records a video to a temp file, waits for it, and
 * asks for metadata in a dialog. If confirmed, it copies the video into the capture directory and
 * adds it as a new file node via the messenger.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.Messaging;

using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Tabs;

namespace INPUT.ViewModels.Tabs
{
    public partial class InterrogateTabViewModel : PlaybackViewModelBase, IDisposable, IRecipient<RequestInterrogateMessage>,
        IRecipient<HotKeyClickedMessage>, IRecipient<InterrogatedFileRemovedMessage>, IRecipient<NodeSettingsUpdated>,
        IRecipient<ReloadMetadataMessage>, IRecipient<ApplicationShutDownMessage>, IRecipient<InputRemovedMessage>,
        IRecipient<ExportMetadataMessage>, IRecipient<RequestTabChangeMessage>, IRecipient<ProjectSettingsChangedMessage>,
        IRecipient<SeekToPositionMessage>, IRecipient<InterrogateListContextChanged>, IRecipient<ProjectLoadedMessage>,
        IWaveformPlayer, INotifyPropertyChanged
    {
        private async Task BeginInterrogation()
        {
            // Nothing happens unless there is a current node and the interrogation flag is already
            // set.
            if (CurrentFileNode is null || !IsFileBeingInterrogated)
            {
                return;
            }

            // Resets the range to the full 0 to 100 span for the newly interrogated file.
            RangeStart = 0.0;
            RangeEnd = 100.0;

            List<BaseInputNode> interrogatingNodes = FileList.GetAllInputNodes().OfType<BaseInputNode>()
                .Where(x => x.State == InputNodeState.BeingInterrogated)
                .ToList();
            interrogatingNodes.ForEach(x => x.State = InputNodeState.None);

            // Nodes that lost the interrogating state are also dropped from the selection.
            FileList.SetSelectedNodes(FileList.GetSelectedNodes().Except(interrogatingNodes).ToArray());

            CurrentFileNode.State = InputNodeState.BeingInterrogated;

            // FocusedSubclip is read into a local before the await and is cleared only after the
            // jump to its in-frame.
            ISubclipNode? focusedSubclip = FocusedSubclip;
            if (focusedSubclip?.Subclip?.InFrame is { } inFrame)
            {
                await JumpTo(inFrame, CancellationToken.None).ConfigureAwait(false);
            }

            FocusedSubclip = null;
        }

        private async Task AddMarkerFromHotKey(bool? fromHotKey)
        {
            // Telemetry is tracked only when a value is passed; with null the marker is still
            // added.
            if (fromHotKey.HasValue)
            {
                _Telemetry.TrackEvent("Interrogate from hotkey", new Dictionary<string, string> { ["isDead"] = fromHotKey.ToString() }, null);
            }

            await AddMarker();
        }

        private async Task CapturePresenterModeVideo()
        {
            MapCaptureDialogViewModel mapCaptureDialog = MapCaptureDialogViewModelFactory.Invoke();

            // The same temp path is reused for every capture.
            string tempVideoPath = Path.Combine(_TempFileManager.GetTempDirectory(), "PresenterModeVideoMarkUp.mp4");

            CaptureVideoAnnotationsMessage captureMessage = new(tempVideoPath);
            Messenger.Send(captureMessage);
            // Waits for the capture to finish so the temp video exists before the dialog and the
            // copy.
            await captureMessage.WaitAsync().ConfigureAwait(false);

            // If the dialog is cancelled, or no capture directory is available, the temp video is
            // never copied and no node is added.
            if (!await DialogService.ShowDialog(mapCaptureDialog).ConfigureAwait(false))
            {
                return;
            }

            if (GetCaptureDirectory() is not { } snapshotsDirectory)
            {
                return;
            }

            // The name is the metadata title plus the temp file's extension; for example, the
            // title "Run" gives "Run.mp4", which GetUniqueFileName then adjusts.
            string videoPath = Path.Combine(snapshotsDirectory.FullName, string.Concat(mapCaptureDialog.Metadata.GetTitle(), Path.GetExtension(tempVideoPath)));
            videoPath = PathHelper.GetUniqueFileName(videoPath);

            File.Copy(tempVideoPath, videoPath);

            FileInputNode videoNode = new(videoPath, null, null, null, null);
            videoNode.NodeMetadata.MergeMetadata(mapCaptureDialog.Metadata);

            string folderName = StringLocalizer.GetString(LocalizationKey.FileList_FolderName_PresenterModeSnapshots);

            Messenger.Send(new AddNodeMessage(videoNode, folderName));
        }

        private async Task CycleAudio()
        {
            // Audio cycling is skipped when the current file has no audio streams.
            if (!CurrentFileHasAudioStreams)
            {
                return;
            }

            await VideoPlayerViewModel.CycleAudio().ConfigureAwait(false);
        }

        private async Task CycleVideo()
        {
            if (!CurrentFileHasVideoStreams)
            {
                return;
            }

            // Video cycling proceeds only for a stream node with a non-audio stream that is not a
            // subclip stream node; any other case returns without effect.
            if (PlayedNode is not StreamInputNode streamNode)
            {
                return;
            }

            if (streamNode.Stream is not { } stream)
            {
                return;
            }

            if (stream.IsAudio)
            {
                return;
            }

            if (streamNode is SubclipStreamInputNode)
            {
                return;
            }

            await VideoPlayerViewModel.CycleVideo().ConfigureAwait(false);
        }
    }
}
