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

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel : PlaybackViewModelBase, IDisposable, IRecipient<RequestInterrogateMessage>, IRecipient<HotKeyClickedMessage>, IRecipient<InterrogatedFileRemovedMessage>, IRecipient<NodeSettingsUpdated>, IRecipient<ReloadMetadataMessage>, IRecipient<ApplicationShutDownMessage>, IRecipient<InputRemovedMessage>, IRecipient<ExportMetadataMessage>, IRecipient<RequestTabChangeMessage>, IRecipient<ProjectSettingsChangedMessage>, IRecipient<SeekToPositionMessage>, IRecipient<InterrogateListContextChanged>, IRecipient<ProjectLoadedMessage>, IWaveformPlayer
{
    [RelayCommand(CanExecute = nameof(CanAddReference))]
    private async Task HandleMarkIn()
    {


        var foundSettings = GetSubClipSettings(true, out var projectSettings);

        var markedSection = GetCurrentMarkedSection(true);

        if (markedSection != null)
        {
            bool isNew = false;

            // A section with neither mark set is treated as newly created; only new sections get a
            // default subclip type below.
            if (markedSection.MarkIn == null && markedSection.MarkOut == null)
            {
                isNew = true;
            }

            await _mediator.Send((SetMarkIn)markedSection, default);



            // The type is assigned only when no subclip settings were found, so existing project
            // settings are not overridden. Flagged files produce Flag subclips, all others
            // Standard.
            if (!foundSettings && isNew && CurrentFile != null)
            {
                var currentType = CurrentFile.FileInformation!.State == Lib.FlaggedDocumentState.Flagged
                    ? Lib.Models.SubclipType.Flag
                    : Lib.Models.SubclipType.Standard;


                await _mediator.Send(new SetSubclipType(markedSection, currentType), default);
            }

            if (LocalSettings.IsExpanded)
            {
                // Matched by the MarkIn frame rather than by reference, since the list may hold a
                // different instance after the mediator updates it.
                var toSelect = MarkedSections.FirstOrDefault(x =>
                     x.MarkIn?.MarkedFrame == markedSection.MarkIn?.MarkedFrame);

                if (toSelect != null)
                {
                    SelectedSection = toSelect;

                    RequestBringIntoView();
                }
            }
            else
                HandleExpandCollapse();

            // Update GUI
            OnPropertyChanged(nameof(CurrentFileMarkedSections));
        }
    }

    [RelayCommand(CanExecute = nameof(CanAddReference))]
    private async Task HandleAddMarker(bool? fromHotKey = null)
    {


        var markedSection = GetCurrentMarkedSection(true);

        if (markedSection != null && CurrentFrame != null)
        {
            // Get the storage schema from the node assigned to the file
            var node = CurrentFileNode;

            if (node is { StorageSchema: { } })
            {
                //validate we are able to create a new frame mark

                var currentTimePosition = CurrentFrame.AdjustedTimePosition;

                var defaultName = CurrentFile?.FileInformation?.SubjectName;


                var defaultType = fromHotKey == true ? AggregateEventType.MARK_IN : AggregateEventType.MARK;

                // Hotkey A takes precedence over hotkey L when both are held; neither applies to
                // non-hotkey calls.
                if (_isHoldingHotkeyA && fromHotKey == true)
                    defaultType = AggregateEventType.MARK_OUT;
                else if (_isHoldingHotkeyL && fromHotKey == true)
                    defaultType = AggregateEventType.MARK_LOCK;


                var warningInfo =
                    await Services.Navigation.OpenDialogAsync<IMarkWarning>(IoC.Get<MarkWarning>());

                string? name;
                AggregateEventType type;

                CloseDialogToken discardReason;

                // A completed warning dialog supplies both name and type, and the noted-marker
                // dialog is skipped.
                if (warningInfo is { NoteName: { } _, Type: { } _ })
                {
                    name = warningInfo.NoteName;
                    type = warningInfo.Type.Value;
                    discardReason = CloseDialogToken.Cancel;
                }
                else
                {
                    var addingNoteInfo =
                        await Services.Navigation.OpenDialogAsync<NotedMarker>(
                            IoC.Get<NotedMarker>(new BeginLocationParameter(defaultName, null, defaultType)));

                    name = addingNoteInfo?.NoteName;
                    type = addingNoteInfo?.Type ?? defaultType;
                    discardReason = addingNoteInfo?.DiscardReason ?? CloseDialogToken.Cancel;
                }


                // With no name the marker is discarded, except when the dialog closed with
                // NotedInfo, which still records an unnamed mark event of the chosen type.
                if (name == null)
                {
                    if (discardReason == CloseDialogToken.NotedInfo) // ignore CTRL+ALT+M dialogue shortcut
                        await _mediator.Send(new AddMarkEvent { AggregateType = type, Time = currentTimePosition },
                            default);
                    return;
                }

                // Any type other than MARK is staged as a mark-in rather than recorded directly,
                // and the entered name is not sent.
                if (type != AggregateEventType.MARK)
                    await _mediator.Send(new StageMarkIn { AggregateType = type, Time = currentTimePosition }, default);
                else
                {
                    await _mediator.Send(new AddMarkEvent
                    { AggregateType = type, Time = currentTimePosition, Name = name }, default);
                }
            }
        }
    }

    private bool CanCapture => !IsImage && VideoPlayerViewModel.IsPaused;

    private bool IsImage => CurrentFileNode is { OutputTypes: NodeDataTypes.IMAGE };

    private bool CanAddReference => IsFullApp && !IsImage && !IsCurrentVideoFileStreaming;

    [RelayCommand]
    private async Task SelectReferences(IList selection, CancellationToken token)
    {

        if (CurrentFileMarkedSections != null)
        {
            // Get gui selection
            var toSelect = selection
                .Cast<BaseMarkedSection>()
                .Where(_ => !CurrentFileMarkedSections.Contains(_)).ToList();

            // Get marks to manually remove locked marks
            var sections = await _mediator.Send(new GetMarkData { SectionsOnly = true }, default);

            // Get locked ranges
            var ranges = sections.Item1?.ToList();

            // Filter ranges to only locked ranges
            if (ranges != null)
                ranges = ranges.Where(_ => _.Flag == SubclipType.Locked).ToList();

            if (ranges?.Count > 0)
            {
                if (toSelect.Any())
                {
                    // Iterates over a copy because items are removed from toSelect inside the
                    // loop. An item inside several locked ranges is removed once per range; the
                    // later removals find nothing.
                    foreach (var item in toSelect.ToList())
                        if (item.MarkIn?.MarkedFrame != null && item.MarkIn?.EventType != AggregateEventType.LOCK_OFF)
                            foreach (var range in ranges)
                            {
                                // Lock ranges come from the mark data query; a range without a
                                // MarkOut falls back to the selected section's MarkOut, and if
                                // that is also null the upper bound comparison is false, so an
                                // open range removes nothing.
                                var lockStart = range.MarkIn!.MarkedFrame.Index;
                                var lockEnd =
                                    range.MarkOut?.MarkedFrame.Index ?? SelectedSection?.MarkOut?.MarkedFrame.Index;

                                if (item.MarkIn.MarkedFrame.Index >= lockStart &&
                                    item.MarkIn.MarkedFrame.Index <= lockEnd)
                                {
                                    toSelect.Remove(item);
                                }
                            }
                }
            }

            foreach (var item in toSelect)
                CurrentFileMarkedSections?.Add(item);
        }
    }

    [RelayCommand]
    private void ClearFocus()
    {
        FocusedSubclip = null;

        RangeStart = 0;

        // Resets the focus range to the full 0 to 100 span.
        var range = 100d;
        RangeEnd = range;
    }

    void IRecipient<ProjectSettingsChangedMessage>.Receive(ProjectSettingsChangedMessage message)
    {
        OnPropertyChanged(nameof(ShowMachineGeneratedTags));
    }


    [RelayCommand(CanExecute = nameof(IsFullApp))]
    private async Task DeleteReferences(BaseInputNode? inputNode = null)
    {

        if (CurrentFileMarkedSections != null)
        {
            var selected = SelectedSection;

            if (selected != null)
            {
                var success = false;
                // The mediator is only called after the user confirms; declining leaves the
                // selection untouched.
                var proceed = Services.Navigation.ConfirmationCheck();

                if (proceed)
                {
                    success = await _mediator.Send(new DeleteMarkedSectionCommand { Reference = selected }, default);

                    if (success)
                    {
                        // Metadata reloads only for plain MARK sections on non-image files.
                        if (selected.MarkIn?.EventType == AggregateEventType.MARK && !IsImage)
                            ForceReloadMetadata();

                        CurrentFileMarkedSections.Remove(selected);

                        SelectedSection = null;
                    }
                }

                if (success) OnPropertyChanged(nameof(CurrentFileMarkedSections));
            }
        }
    }

    private double FramePosition(Frame frame)
    {
        // In byte mode the result is already a fraction from the converter (-1 when it has none);
        // in time mode seconds are divided by Duration. For example 30 s of 120 s gives 0.25,
        // returned as 25. A zero Duration yields infinity or NaN.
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
        // Only a load that clears the file list stops playback and drops the current file.
        if (message.ClearFileList)
        {
            VideoPlayerViewModel.Stop();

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
            var markedSection = GetCurrentMarkedSection();
            // Returns -1 when there is no marked section or MarkIn frame, which the waveform takes
            // as no selection. In time mode a frame without a time position gives 0.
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
            // Same -1 rule as SelectionBegin, based on MarkOut.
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

            // Only a non-null assignment notifies the waveform; clearing it inside the Position
            // getter raises no change and so cannot re-enter the getter.
            if (_ForcePosition != null)
                OnPropertyChanged(nameof(IWaveformPlayer.Position));
        }
    }

    double IWaveformPlayer.Position
    {
        get
        {
            // ForcePosition is consumed on first read: the forced value is returned once and
            // cleared, so later reads fall back to the current frame.
            if (ForcePosition != null)
            {
                var result = ForcePosition.GetValueOrDefault();
                ForcePosition = null;
                return result;
            }

            if (IsByteMode)
                return PercentageFramePositionConverter.GetPercentagePosition(CurrentFrame, CurrentFile) ?? -1;

            return CurrentFrame.AdjustedTimePosition ?? 0;
        }
    }

    /// <summary>
    /// The duration is fetched once and cached in _Duration; a null from the player is not cached
    /// and reads as 0.
    /// </summary>
    public double Duration => (_Duration ??= VideoPlayerViewModel.GetDuration()) ?? 0;
}
