/*
 * Maps a key and its modifier keys to the playback command that should run, returning null when
 * nothing is bound. Most bindings apply only while a file with metadata is being interrogated, but
 * plain G, H and semicolon apply at any time.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib.Models;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Tabs;

public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress
{
    /// <summary>
    /// Virtual so derived view models can override the mapping. Null means the key combination has
    /// no command here.
    /// </summary>
    protected virtual IAsyncRelayCommand? KeyCommand(Key key, ModifierKeys modifiers)
    {
        // Both conditions must hold: a loaded file without metadata, or metadata while no file is
        // interrogated, disables the guarded arms.
        var canPlay = CurrentMetadata is not null && IsFileBeingInterrogated;

        // The first matching arm wins and modifiers must match exactly. For example, J gives
        // SlowDown while sped up, otherwise Rewind; L resumes while paused, otherwise
        // fast-forwards.
        return (modifiers, key) switch
        {
            (ModifierKeys.Control, Key.D0) when canPlay => VideoPlayerViewModel.FitContentCommand,
            (ModifierKeys.Control, Key.NumPad0) when canPlay => VideoPlayerViewModel.FitContentCommand,
            (ModifierKeys.Control, Key.G) when canPlay => OpenGoToCommand,
            (ModifierKeys.Control, Key.Left) when canPlay => SnapToBackwardIntervalCommand,
            (ModifierKeys.Control, Key.Right) when canPlay => SnapToForwardIntervalCommand,
            (ModifierKeys.Control | ModifierKeys.Shift, Key.Left) when canPlay => OpenBackwardStepIntervalCommand,
            (ModifierKeys.Control | ModifierKeys.Shift, Key.Right) when canPlay => OpenForwardStepIntervalCommand,
            (ModifierKeys.None, Key.G) => SnapToGoToCommand,
            (ModifierKeys.None, Key.H) => SkipToPreviousFileCommand,
            (ModifierKeys.None, Key.J) when canPlay && VideoPlayerViewModel.IsSpedUp => SlowDownCommand,
            (ModifierKeys.None, Key.J) when canPlay => RewindCommand,
            (ModifierKeys.None, Key.Space or Key.K or Key.P) when canPlay => new AsyncRelayCommand(() => TogglePause()),
            (ModifierKeys.None, Key.L) when canPlay && VideoPlayerViewModel.IsPaused => new AsyncRelayCommand(()
                => TogglePause(true)),
            (ModifierKeys.None, Key.L) when canPlay => FastForwardCommand,
            (ModifierKeys.None, Key.OemSemicolon) => SkipToNextFileCommand,
            (ModifierKeys.None, Key.Left) when canPlay => new AsyncRelayCommand(StepBackward),
            (ModifierKeys.None, Key.Right) when canPlay => new AsyncRelayCommand(StepForward),
            _ => null
        };
    }
}
