/*
 * Stops playback at a subclip's out point. Each position report from the video player updates
 * ForcePosition, and playback pauses once that position reaches the subclip's adjusted out time.
 * Two message records are declared alongside.
 */
using System.ComponentModel;
using System.IO;
using System.Text.Json.Serialization;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Models;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Dialogs;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;

namespace INPUT.ViewModels.Tabs;

/// <summary>
/// Message carrying a FileListTab; this view model also receives it.
/// </summary>
public record InterrogateListContextChanged(FileListTab Tab);

public partial class InterrogateTabViewModel : PlaybackViewModelBase, IDisposable,
    IRecipient<RequestInterrogateMessage>,
    IRecipient<HotKeyClickedMessage>,
    IRecipient<InterrogatedFileRemovedMessage>, IRecipient<NodeSettingsUpdated>, IRecipient<ReloadMetadataMessage>,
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
    private async void VideoPlayerViewModel_ProgressReported(object? sender, Norderio.Investigate.Player.Common.PositionChangedEventArgs e)
    {
        // The position is resolved against CurrentFile, so it depends on which file is loaded.
        ForcePosition = PlayerExtensions.GetPosition(e, CurrentFile);

        // Matches only when Subclip, its OutFrame and AdjustedTimePosition are all non-null. The
        // >= means a report exactly at the out point (10.0s against 10.0s) pauses too.
        if (Subclip is { OutFrame.AdjustedTimePosition: { } outPosition } &&
            ForcePosition >= outPosition)
        {
            // Nothing runs after the pause, so resuming off the calling context has no effect
            // here.
            await VideoPlayerViewModel.Pause().ConfigureAwait(false);
        }
    }
}

/// <summary>
/// Bundles the node being interrogated with its active video and audio streams.
/// </summary>
public record InterrogateStateChangedMessage(BaseInputNode Interrogating, INPUT.Lib.Models.Stream ActiveVideoStream, INPUT.Lib.Models.Stream ActiveAudioStream);
