/*
 * Supplies the waveform-player side of the interrogate tab: through IWaveformPlayer it reports the
 * playhead, the marked-selection bounds and the mode. Byte mode uses percentage positions and
 * other modes use adjusted time positions. It also handles project-settings, list-context and
 * project-load messages and exposes guard flags for capture and reference actions. ForcePosition
 * gives a one-shot position override that the next Position read returns and clears, and Duration
 * is fetched from the player and cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Norderio.Ffmpeg.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GongSolutions.Wpf.DragDrop.Utilities;
using INPUT.Controls;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using INPUT.Views;
using INPUT.Views.Mapping.ProjectMap;
using Microsoft.Win32;
using Telerik.Windows.Controls.Docking.CommandButtons;
using ICommand = System.Windows.Input.ICommand;

using Frame = INPUT.Lib.Models.Framing.Frame;

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel : PlaybackViewModelBase, IDisposable, IRecipient<RequestInterrogateMessage>, IRecipient<HotKeyClickedMessage>, IRecipient<InterrogatedFileRemovedMessage>, IRecipient<NodeSettingsUpdated>, IRecipient<ReloadMetadataMessage>, IRecipient<ApplicationShutDownMessage>, IRecipient<InputRemovedMessage>, IRecipient<ExportMetadataMessage>, IRecipient<RequestTabChangeMessage>, IRecipient<ProjectSettingsChangedMessage>, IRecipient<SeekToPositionMessage>, IRecipient<InterrogateListContextChanged>, IRecipient<ProjectLoadedMessage>, IWaveformPlayer
{

    /// <summary>
    /// Capture requires a non-image file whose video is paused.
    /// </summary>
    private bool CanCapture => !IsImage && VideoPlayerViewModel.IsPaused;

    private bool IsImage => CurrentFileNode is { OutputTypes: NodeDataTypes.Image };

    private bool CanAddReference => IsFullApp && !IsImage && !IsCurrentVideoFileStreaming;

    [RelayCommand]
    private void ClearFocus()
    {
        FocusedSubclip = null;

        // Resetting to 0 through 100 restores the full span, on the same 0 to 100 scale that
        // FramePosition returns.
        RangeStart = 0;

        RangeEnd = 100d;
    }

    void IRecipient<ProjectSettingsChangedMessage>.Receive(ProjectSettingsChangedMessage message)
    {
        // Raising a change for ShowMachineGeneratedTags makes bindings reread it after project
        // settings change.
        OnPropertyChanged("ShowMachineGeneratedTags");
    }


    /// <summary>
    /// Returns a 0 to 100 position. In time mode, a frame at 30 with a Duration of 120 gives 0.25 ×
    /// 100 = 25. In byte mode, a missing percentage becomes -1 and is scaled to -100.
    /// </summary>
    private double FramePosition(Frame frame)
    {
        var result =
            IsByteMode
                ? PercentageFramePositionConverter.GetPercentagePosition(frame, CurrentFile) ?? -1
                : (frame.AdjustedTimePosition ?? 0) / Duration;

        return result * 100;
    }

    public void Receive(InterrogateListContextChanged message)
    {
        ListContext = message.Tab;
    }

    void IRecipient<ProjectLoadedMessage>.Receive(ProjectLoadedMessage message)
    {
        if (message.ClearFileList)
        {
            // The stop is started without awaiting it, so the loading flag and current file are
            // cleared before playback has finished stopping.
            _ = VideoPlayerViewModel.StopAsync();

            IsLoading = false;

            CurrentFile = null;
        }
    }

    public bool IsProgressIndicatorVisible
    {
        get => _IsProgressIndicatorVisible;
        set
        {
            _IsProgressIndicatorVisible = value;
            OnPropertyChanged(nameof(IsProgressIndicatorVisible));
        }
    }

    double IWaveformPlayer.SelectionBegin
    {
        get
        {
            // Yields -1 when there is no mark-in frame, so callers can treat it as no selection.
            var markedSection = GetCurrentMarkedSection();
            if (markedSection?.MarkIn?.MarkedFrame != null)
                return IsByteMode
                    ? PercentageFramePositionConverter.GetPercentagePosition(markedSection.MarkIn.MarkedFrame,
                          CurrentFile) ??
                      -1
                    : markedSection.MarkIn.MarkedFrame.AdjustedTimePosition ?? 0;

            return -1;
        }
    }

    double IWaveformPlayer.SelectionEnd
    {
        get
        {
            var markedSection = GetCurrentMarkedSection();
            // Unlike SelectionBegin, this checks MarkOut itself, because MarkOut is used directly
            // as the frame.
            if (markedSection?.MarkOut != null)
                return IsByteMode
                    ? PercentageFramePositionConverter.GetPercentagePosition(markedSection.MarkOut, CurrentFile) ?? -1
                    : markedSection.MarkOut.AdjustedTimePosition ?? 0;

            return -1;
        }
    }

    PlayerMode IWaveformPlayer.Mode => IsByteMode ? PlayerMode.Percentage : PlayerMode.Time;

    public double? ForcePosition
    {
        get => _ForcePosition;
        set
        {
            _ForcePosition = value;

            // Only a non-null value raises the change, so the Position getter can clear the
            // override without prompting another read.
            if (_ForcePosition != null)
                OnPropertyChanged(nameof(IWaveformPlayer.Position));
        }
    }

    double IWaveformPlayer.Position
    {
        get
        {
            // A forced position is consumed once: the first read returns it and resets the
            // override to null.
            if (ForcePosition != null)
            {
                var result = ForcePosition.GetValueOrDefault();
                ForcePosition = null;
                return result;
            }

            if (IsByteMode)
                return PercentageFramePositionConverter.GetPercentagePosition(CurrentFrame, CurrentFile) ?? -1;

            return CurrentFrame?.AdjustedTimePosition ?? 0;
        }
    }

    /// <summary>
    /// ??= stores only a non-null duration, so a null result from the player is requested again on
    /// the next read and reports 0 meanwhile.
    /// </summary>
    public double Duration => (_Duration ??= VideoPlayerViewModel.GetDuration()) ?? 0;
}
