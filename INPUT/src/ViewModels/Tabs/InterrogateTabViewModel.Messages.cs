/*
 * Handles messenger notifications for the interrogate tab: tab changes, node setting updates, seek
 * requests and requests to interrogate a node. The settings and seek handlers resume playback
 * afterwards when the player was not paused. The interrogate handler routes reports and PDFs to
 * PlayedNode only, and focuses markers already in References. For any other node it pauses the
 * player, records telemetry, resets speed when the target is a different file, switches tab and
 * loads the node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Messages;
using INPUT.Utilities;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Tabs
{
    public partial class InterrogateTabViewModel
        : PlaybackViewModelBase,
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
            IWaveformPlayer,
            INotifyPropertyChanged
    {
        public async void Receive(RequestTabChangeMessage message)
        {
            await HandleTabChangeAsync(message).ConfigureAwait(false);
        }

        public async void Receive(NodeSettingsUpdated message)
        {
            try
            {
                // Captured once so the mark refresh and the resume below use the same frame even
                // if CurrentFrame changes during the await.
                Frame? currentFrame = CurrentFrame;
                if (
                    message.Node is MarkerInputNode markerNode
                    && markerNode.SourceFrame.Equals(currentFrame) is true
                )
                {
                    // Marks are redrawn only when the updated node is a marker anchored to the
                    // frame on screen.
                    SetMarks(currentFrame, null);
                }

                if (ReferenceEquals(message.Node, CurrentFileNode) is true)
                {
                    // refresh the archive state
                    if (
                        message.ChangedProperties.Any(x => x.PropertyName == "IsArchived")
                        is true
                    )
                    {
                        OnPropertyChanged("IsArchived");
                        OnPropertyChanged("CanRestoreArchivedNode");
                        OnPropertyChanged("CanArchiveNode");
                    }
                }

                // resume playback
                if (VideoPlayerViewModel.IsPaused is false && currentFrame is not null)
                {
                    // Replays from the captured frame so the updated settings show, but only when
                    // playing and a frame existed.
                    await VideoPlayerViewModel.PlayFromFrameAsync(currentFrame, false, CancellationToken.None);
                }
            }
            catch (Exception error)
            {
                // Exceptions are caught here because an async void handler has no caller to
                // observe them.
                Logger.LogError(error, "Failed to update UI.");
            }
        }

        async void IRecipient<SeekToPositionMessage>.Receive(SeekToPositionMessage message)
        {
            if (message.Offset is not TimeSpan offset)
            {
                // A request without an offset is ignored.
                return;
            }

            // Read before the snap so the decision to resume reflects the state when the request
            // arrived.
            bool wasPaused = VideoPlayerViewModel.IsPaused;

            // The offset is passed in string form and typed as a TimeSpan, e.g. 90 seconds becomes
            // "00:01:30".
            await SnapTo(new SnapToMessage(offset.ToString(), SnapToMessageType.TimeSpan))
                .ConfigureAwait(false);

            if (wasPaused is true)
            {
                return;
            }

            // Relies on the snap having set CurrentFrame.
            await VideoPlayerViewModel.PlayFromFrameAsync(CurrentFrame!).ConfigureAwait(false);
        }

        public async void Receive(RequestInterrogateMessage message)
        {
            ShowContentWarning = message.Node.HasActiveContentWarning();
            // Kept so a later step can reuse the most recent request.
            _LastInterrogateMessage = message;

            // Reports and PDFs have no playback, so the player is left untouched.
            if (message.Node is NarrativeReportNode or PdfFileInputNode)
            {
                PlayedNode = message.Node;
                return;
            }

            // A marker already in References is focused rather than reloaded, which also keeps
            // ResumeMark.
            if (message.Node is MarkerInputNode && References.Contains(message.Node) is true)
            {
                PlayedNode = message.Node;

                // switch tabs since we clicked on a node
                Messenger.Send(new RequestTabChangeMessage(GetType()));
                await Focus(message.Node, CancellationToken.None).ConfigureAwait(false);
                return;
            }

            // reset any resumes, were setting a new play of a different file
            ResumeMark = null;

            // An explicit pause or a subclip uses the message's flag, so a subclip with Paused
            // false starts playing even if the player was paused; otherwise the player's current
            // state is kept.
            bool isPaused =
                message is not null && (message.Paused || message.Node is ISubclipNode)
                    ? message.Paused
                    : VideoPlayerViewModel.IsPaused;

            // Cancels pending throttled work tied to the previous node before switching.
            ThrottleCancellationManager.Cancel();

            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties["OrganizationName"] = _LastAgency.CurrentValue.Name ?? string.Empty;
            properties["OrganizationId"] = _LastAgency.CurrentValue.Id.ToString();
            properties["Environment"] = _LastAgency.CurrentValue.Domain;

            _Telemetry.TrackEvent("InterrogateClicked", properties);

            //stop player
            await VideoPlayerViewModel.Pause().ConfigureAwait(false);

            VideoPlayerViewModel.FrameImage = null;

            // Speed resets only when the node matches neither the current file nor the current
            // stream, so re-interrogating the same file keeps its speed.
            if (CurrentFileNode?.Id != message.Node.Id && CurrentStreamNode?.Id != message.Node.Id)
            {
                VideoPlayerViewModel.VideoSpeed = PlaybackSpeed.Normal;
            }

            Messenger.Send(new RequestTabChangeMessage(GetType()));

            await LoadNode(message.Node, isPaused, !message.Paused, message.IsResumeMode)
                .ConfigureAwait(false);
        }
    }
}
