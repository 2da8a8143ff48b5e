/*
 * Turns keyboard input into the interrogation tab's playback, marking and navigation commands, and
 * holds small commands for docking the player and clearing or setting marks. KeyCommand handles a
 * key only when metadata is loaded and a file is being interrogated. Otherwise, and for any key or
 * modifier combination it does not match, it falls back to the base class. The private CanX
 * properties gate commands by asking GetCurrentMarkedSection(false, ...) for the current section
 * and checking which of its In and Out marks are set. The telemetry helpers forward page views and
 * a fixed navigation event to _Telemetry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Norderio.Ffmpeg;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Telemetry;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Services;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Interrogate;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using System.Text.Json;


#pragma warning disable SA1405, SA1414, SA1514, SA1516
namespace INPUT.ViewModels.Tabs;

/// <summary>
/// Interrogate tab that is used to interrogate case data into a case for a project.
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
    IWaveformPlayer
{
    /// <summary>
    /// Gets the command to clear the marked section.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanClearMarkedSections))]
    private Task HandleClearMarkedSection()
    {
        // The work is synchronous. A completed task is returned only to fit the Task-returning
        // RelayCommand signature, and CanClearMarkedSections keeps this command disabled when
        // there is no current marked section.
        DeleteInAndOutMarks();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Gets a value indicating whether we are in the full application.
    /// </summary>
    private bool IsFullApp => true;

    /// <summary>
    /// The command to dock the player.
    /// </summary>
    [RelayCommand]
    private Task Dock()
    {
        // Escape maps to this command in KeyCommand. The message is handed to whichever recipient
        // handles docking.
        Messenger.Send(new DockPlayerMessage());
        return Task.CompletedTask;
    }

    /// <summary>
    /// The command to dock or undock the player view.
    /// </summary>
    [RelayCommand]
    private Task DockUndock()
    {
        // F11 maps to this command in KeyCommand.
        Messenger.Send(new DockUndockPlayerMessage());
        return Task.CompletedTask;
    }

    /// <summary>
    /// The base playback class calls this when a frame step finds no frame. Here it only sets
    /// IndexWarning to true.
    /// </summary>
    protected override void FrameStepNoFrameFound()
    {
        IndexWarning = true;
    }

    /// <summary>
    /// Picks the command for a key press. Returning a base command keeps the base key bindings
    /// working wherever this tab has no override.
    /// </summary>
    protected override IAsyncRelayCommand KeyCommand(Key key, ModifierKeys modifiers)
    {
        // Without loaded metadata or an active interrogation, none of the mark or marker bindings
        // below apply.
        if (CurrentMetadata is null
            || !IsFileBeingInterrogated)
        {
            return base.KeyCommand(key, modifiers);
        }

        // Loop if a loop key is held down while ALT is pressed
        if (key is Key.LeftAlt or Key.RightAlt or Key.System)
        {
            // Alt often arrives as its own key event, and WPF reports it as Key.System. Checking
            // the live key state therefore also starts the loop when a loop key is already held
            // and Alt is pressed after it.
            if (Keyboard.IsKeyDown(Key.D6) ||
                Keyboard.IsKeyDown(Key.NumPad6) ||
                Keyboard.IsKeyDown(Key.OemCloseBrackets))
            {
                return HandleLoopCommand;
            }

            return base.KeyCommand(key, modifiers);
        }

        // The modifiers must match exactly, so Ctrl+Shift+M matches no case here and goes to the
        // base class.
        switch (modifiers)
        {
            case ModifierKeys.Alt:
                switch (key)
                {
                    case Key.D6:
                    case Key.NumPad6:
                    case Key.OemCloseBrackets:
                        return HandleLoopCommand;
                }

                break;

            case ModifierKeys.Control:
                switch (key)
                {
                    case Key.M:
                        return ExportCurrentFrameCommand;

                    case Key.R:
                        return HandleResumeMarkerCommand;
                }

                break;

            case ModifierKeys.None:
                switch (key)
                {
                    case Key.S:
                        // A fresh AsyncRelayCommand built without a canExecute delegate can always
                        // execute. So the S key skips the CanCreateSubclip check.
                        return new AsyncRelayCommand(() => HandleNewSubclip(true));

                    case Key.I:
                        return HandleMarkInCommand;

                    case Key.O:
                        return HandleMarkOutCommand;

                    case Key.X:
                        return HandleClearMarkedSectionCommand;

                    case Key.M:
                        // As with S, this bypasses any CanExecute check when adding a marker.
                        return new AsyncRelayCommand(() => AddMarker());

                    case Key.V:
                        return HandleCycleVideoCommand;

                    case Key.A:
                        return HandleCycleAudioCommand;

                    case Key.C:
                        return CycleProgramCommand;

                    case Key.Add:
                    case Key.OemPlus:
                        return HandleNextMarkerCommand;

                    case Key.Subtract:
                    case Key.OemMinus:
                        return HandlePreviousMarkerCommand;

                    case Key.Q:
                        return SnapToMarkInCommand;

                    case Key.W:
                        return SnapToMarkOutCommand;

                    case Key.Escape:
                        return DockCommand;

                    case Key.F11:
                        return DockUndockCommand;

                    case Key.F:
                        return GotoParentCommand;

                    case Key.Home:
                        // Home and End share one handler, which receives the key to tell them
                        // apart.
                        return new AsyncRelayCommand(() => HandleHotKeyFrameJump(Key.Home));

                    case Key.End:
                        return new AsyncRelayCommand(() => HandleHotKeyFrameJump(Key.End));
                }

                break;
        }

        // Unmatched keys, including any combination outside Alt, Control or None, reach the base
        // bindings.
        return base.KeyCommand(key, modifiers);
    }

    protected override void TrackTelemetryPageView(string pageName)
    {
        // Sends page views straight to the telemetry service, with no extra properties.
        _Telemetry.TrackPageView(pageName);
    }

    private void OnNavigationButtonClick()
    {
        // The event name and its "Records Tab" source are fixed strings, and no metrics are sent.
        _Telemetry.TrackEvent("Reporting Navigation Button Click",
            new Dictionary<string, string> { { "Event Source", "Records Tab" } },
            null);
    }

    /// <summary>
    /// Passes null, not Subclip, as the section argument. It also excludes images, and it requires
    /// both marks to be set.
    /// </summary>
    private bool CanCreateSubclip => CurrentFileNode != null && CurrentFile != null && IsFullApp && !IsImage && GetCurrentMarkedSection(false, null) is { MarkIn: not null, MarkOut: not null };

    /// <summary>
    /// IsFullApp is always true, so only the In mark decides this.
    /// </summary>
    private bool CanSnapToInMarkSections => GetCurrentMarkedSection(false, Subclip) is { MarkIn: not null } && IsFullApp;

    private bool CanSnapToOutMarkSections => GetCurrentMarkedSection(false, Subclip) is { MarkOut: not null } && IsFullApp;

    /// <summary>
    /// Looping needs both ends of the section, unlike the snap checks, which each need only one
    /// mark.
    /// </summary>
    private bool CanLoopMarkSections => GetCurrentMarkedSection(false, Subclip) is { MarkIn: not null, MarkOut: not null };

    /// <summary>
    /// Also needs at least one MarkerInputNode among References, so there is a marker to move
    /// between.
    /// </summary>
    private bool CanSwitchToMarkers => CurrentFrame != null && CurrentFile != null && CurrentFileHasVideoStreams && References.OfType<MarkerInputNode>().Any();

    private bool CanClearMarkedSections => GetCurrentMarkedSection(false, Subclip) != null && IsFullApp;

    /// <summary>
    /// Handle mark out command
    /// </summary>
    /// <returns>
    /// Returns Task instance. There is no return from this method
    /// </returns>
    [RelayCommand(CanExecute = nameof(CanAddReference))]
    private Task HandleMarkOut()
    {
        // Passes null to SetMarkOut. O triggers this in KeyCommand, and its availability follows
        // CanAddReference rather than the marked-section checks.
        SetMarkOut(null);
        return Task.CompletedTask;
    }

}
