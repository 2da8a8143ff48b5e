/*
 * Wires the Interrogate tab's user commands and keeps the visible range in step with the selected
 * subclip. Each [RelayCommand] method is a thin async wrapper: the toolkit generates a command
 * property for it, and any CanExecute member named in the attribute decides whether that command
 * is enabled. The work itself is done by the methods each wrapper forwards to. When the subclip
 * changes, its first and last frames are turned into a range that is padded by one unit on each
 * side and clamped to 0 to 100, and the result is written to RangeStart and RangeEnd.
 */
using System.ComponentModel;
using System.Net.Http;
using System.Windows;
using System.Windows.Input;
using Norderio.Ffmpeg;
using Norderio.Partner.Api.Client.Evidence;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Services;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Services;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Interrogate;
using INPUT.Views.Mapping;
using Microsoft.Extensions.Logging;
using ControlzEx.Standard;
using System.Buffers;
using Telerik.Windows.Controls;
using System.Text.RegularExpressions;
#pragma warning disable CS1591

using Frame = INPUT.Lib.Models.Framing.Frame;

namespace INPUT.ViewModels.Tabs;

/// <summary>
/// represents the interrogat viewmodel class. This type extends the <see cref="PlaybackViewModelBase"/> class and coordinates state, commands, and user interactions for the Interrogate tab.
/// 
/// # Parameters
/// None.
/// 
/// Implements: IWaveformPlayer, IRecipient for interrogation requests, hotkeys, file and input removal, node and project settings, metadata reload and export, tab changes, seeking, list context changes and project loading and shutdown.
/// 
/// </summary>
public partial class InterrogateTabViewModel : PlaybackViewModelBase,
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
    /// <summary>
    /// Executes the visible behavior defined as the onsubclip changed operation for the interrogat viewmodel view model, including state management and rendering or command handling.
    /// 
    /// # Parameters
    /// - value (Subclip)
    /// 
    /// </summary>
    partial void OnSubclipChanged(Subclip value)
    {
        double rangeEnd = default;
        if (value == null) return;
        // The start is padded one unit earlier and floored at 0, and the end is padded one unit
        // later and capped at 100. For example, frames at positions 5 and 99.5 give a range of 4
        // to 100.
        var rangeStart = Math.Max(FramePosition(value.StartingFrame) - 1d, 0d);
        rangeEnd = Math.Min(FramePosition(value.EndingFrame) + 1d, 100d);
        // The order of the two writes depends on where the new start falls. If it lies above the
        // current start minus 10, the end is written first; otherwise the start is written first.
        // For example, with RangeStart at 12 and a new start of 4, 4 > 2 holds, so RangeEnd is set
        // before RangeStart.
        if (rangeStart > RangeStart - 10d)
        {
            RangeEnd = rangeEnd;
            RangeStart = rangeStart;
            return;
        }
        RangeStart = rangeStart;
        RangeEnd = rangeEnd;
    }

    /// <summary>
    /// Concurrent runs are allowed, so a second invocation can start while one is still awaited. A
    /// null tool parameter is passed on as InterrogateTool.Unknown.
    /// </summary>
    [RelayCommand(AllowConcurrentExecutions = true)] private async Task RunProgram(InterrogateTool? tool) => await RunProgramImplementation(tool ?? InterrogateTool.Unknown);
    [RelayCommand] private async Task CycleProgram() => await CycleProgramAndResetDuration(CurrentFileNode);
    [RelayCommand] private async Task OpenOffsetDateTime() => await ShowOffsetAsync();
    /// <summary>
    /// Enabled only while CanExportCurrentFrame allows it; the export itself happens in
    /// SaveMapImage.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanExportCurrentFrame))] private async Task ExportCurrentFrame() => await SaveMapImage();
    [RelayCommand(CanExecute = nameof(CanSnapToInMarkSections))] private async Task SnapToMarkIn() => await RunToCurrentMarkInFrame();
    [RelayCommand(CanExecute = nameof(CanLoopMarkSections))] private async Task HandleLoop() => await PlayMarkInAsync();
    /// <summary>
    /// CurrentFileNode is passed with the null-forgiving operator, so a null value reaches
    /// FocusedOrHostFileInputNodeAsync unchecked.
    /// </summary>
    [RelayCommand] private async Task GotoParent() => await FocusedOrHostFileInputNodeAsync(CurrentFileNode!);
    [RelayCommand] private async Task HandleCycleVideo() => await CycleVideo();
    [RelayCommand] private async Task HandleCycleAudio() => await CycleAudio();
    /// <summary>
    /// A missing command parameter is treated as non-inclusive (false).
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanCreateSubclip))] private async Task HandleNewSubclip(bool? inclusive) => await CreateSubclip(inclusive ?? false);
    [RelayCommand(CanExecute = nameof(CanSwitchToMarkers))] private async Task HandleNextMarker() => await SeekNextMarker();
    [RelayCommand] private async Task HandleResumeMarker() => await ResumeMarkImplementation();
    [RelayCommand(CanExecute = nameof(CanSwitchToMarkers))] private async Task HandlePreviousMarker() => await FocusMarker();
    [RelayCommand(CanExecute = nameof(CanAddReference))] private async Task HandleMarkIn() => await _SetMarkIn();
    [RelayCommand(CanExecute = nameof(CanAddReference))] private async Task HandleAddMarker(bool? isSubclip) => await CreateMarker();
    [RelayCommand(CanExecute = nameof(CanCapture))] private async Task HandleCapture() => await Capture();
    /// <summary>
    /// The pressed key is forwarded so that JumpToFirstOrLastFrame can choose which end of the clip
    /// to jump to.
    /// </summary>
    [RelayCommand] private async Task HandleHotKeyFrameJump(Key key) => await JumpToFirstOrLastFrame(key);
}
