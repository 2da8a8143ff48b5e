/*
 * Exposes toolbar and menu commands that only forward actions as messages: most send a
 * HotKeyClickedMessage carrying a key and modifiers, and the rest send tab-change, save or
 * new-project messages. It tracks the active tab type and the interrogated file, starting from the
 * two view models passed to the constructor. Incoming RequestTabChangeMessage and
 * InterrogatedFileChangedMessage then keep that state current. After each update it re-raises
 * CanExecuteChanged on every command through the dispatcher, so commands gated on the interrogate
 * tab and a current file re-evaluate their availability.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Input;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.ViewModels.VfrLightboard;
using System;

using System.Linq;
namespace INPUT.ViewModels.Tabs;

public partial class HotkeyViewModel : ObservableRecipient, IRecipient<RequestTabChangeMessage>,
    IRecipient<InterrogatedFileChangedMessage>
{
    /// <summary>
    /// Used both to send every command's message and, through the base class, to receive the two
    /// message types this class handles.
    /// </summary>
    private readonly IMessenger _Messenger;
    private readonly IDispatcher _Dispatcher;

    /// <summary>
    /// Filled once by reflection in the constructor and read only to raise CanExecuteChanged on
    /// every command.
    /// </summary>
    private readonly IReadOnlyList<IRelayCommand> _Commands;

    /// <summary>
    /// Only checked against null; a non-null file is half of the interrogate-command gate.
    /// </summary>
    private VideoFileInfo? _CurrentFile;

    /// <summary>
    /// The generated CurrentFileNode property decides IsImage and CanJumpFrame.
    /// </summary>
    [ObservableProperty] private BaseInputNode? _CurrentFileNode;
    /// <summary>
    /// Compared against typeof(InterrogateTabViewModel) to gate commands; null when there is no
    /// current view.
    /// </summary>
    private Type? _CurrentTabType;

    public HotkeyViewModel(MainWindowViewModel mainWindowViewModel, InterrogateTabViewModel interrogateTabViewModel,
        IMessenger messenger, IDispatcher dispatcher)
        : base(messenger)
    {
        Guard.IsNotNull(mainWindowViewModel);
        Guard.IsNotNull(interrogateTabViewModel);
        _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        // A null CurrentView leaves the type null, so gated commands start disabled.
        _CurrentTabType = mainWindowViewModel.CurrentView?.GetType();

        // Writes the backing field directly, so no PropertyChanged is raised during construction.
        _CurrentFileNode = interrogateTabViewModel.CurrentFileNode;
        _CurrentFile = interrogateTabViewModel.CurrentFile;

        // Subscribes to both IRecipient interfaces this class implements.
        messenger.RegisterAll(this);


        var commands = new List<IRelayCommand>();
        // Picks every public instance property whose type is assignable to IRelayCommand, which
        // covers the generated command properties, and reads each value; OfType drops any null
        // result.
        commands.AddRange(GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
            .Where(pi => pi.PropertyType.IsAssignableTo(typeof(IRelayCommand))).Select(pi => pi.GetValue(this))
            .OfType<IRelayCommand>());
        _Commands = commands;
    }

    [RelayCommand]
    private void Save()
    {
        _Messenger.Send(new SaveProjectMessage());
    }

    /// <summary>
    /// Any RequestTabChangeMessage seen by this recipient updates the tracked tab, which can
    /// include those sent by this class's own tab commands.
    /// </summary>
    void IRecipient<RequestTabChangeMessage>.Receive(RequestTabChangeMessage message)
    {
        _CurrentTabType = message.TabType;
        CanExecuteInterrogateCommandsChanged();
    }

    void IRecipient<InterrogatedFileChangedMessage>.Receive(InterrogatedFileChangedMessage message)
    {
        _CurrentFile = message.CurrentFile;
        // Goes through the generated property so bindings on CurrentFileNode see the change,
        // unlike the constructor's field write.
        CurrentFileNode = message.CurrentFileNode;
        CanExecuteInterrogateCommandsChanged();
    }

    private void CanExecuteInterrogateCommandsChanged()
    {
        // Runs the notification loop through the dispatcher, so bound controls are notified on the
        // thread it serves, whichever thread delivered the message.
        _Dispatcher.Invoke(() =>
        {
            // Notifies every command, including ones with no CanExecute, for which the
            // notification changes nothing.
            for (var i = 0; i < _Commands.Count; i++)
            {
                _Commands[i].NotifyCanExecuteChanged();
            }
        });
    }

    /// <summary>
    /// True only when the interrogate tab is active and a file is set; on any other tab, or with no
    /// file, it is false.
    /// </summary>
    private bool CanExecuteInterrogateCommands => _CurrentTabType == typeof(InterrogateTabViewModel) &&
                                                  _CurrentFile is not null;
    #region Command Functions

    /// <summary>
    /// Each command below only sends a message; the actual work belongs to whichever recipients
    /// handle these messages.
    /// </summary>
    [RelayCommand]
    private void OpenHelp()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.F1, ModifierKeys.None));
    }

    [RelayCommand]
    private void OpenToolsMenu()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.D4, ModifierKeys.Control));
    }

    [RelayCommand]
    private void VFRLightboard()
    {
        _Messenger.Send(new RequestTabChangeMessage(typeof(VfrLightboardViewModel)));
    }

    [RelayCommand]
    private void CameraMatchOverlay()
    {
        _Messenger.Send(new RequestTabChangeMessage(typeof(CameraMatchOverlayViewModel)));
    }

    [RelayCommand]
    private void NarrativeReport()
    {
        _Messenger.Send(new RequestTabChangeMessage(typeof(DocumentSetViewModel)));
    }

    [RelayCommand]
    private void ProjectMap()
    {
        _Messenger.Send(new RequestTabChangeMessage(typeof(ProjectMapViewModel)));
    }

    [RelayCommand]
    private void WorkflowTab()
    {
        _Messenger.Send(new RequestTabChangeMessage(typeof(WorkflowTabViewModel)));
    }

    [RelayCommand]
    private void InterrogateTab()
    {
        _Messenger.Send(new RequestTabChangeMessage(typeof(InterrogateTabViewModel)));
    }

    /// <summary>
    /// The generated command calls the named property on every CanExecute query, so it sees current
    /// state after each notification.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void Loop()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.D6, ModifierKeys.Alt));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void ClearMarkedSection()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.X, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void ExportFrameAsImage()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.M, ModifierKeys.Control));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void SnapMarkOut()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.W, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void SnapMarkIn()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.Q, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void NextMarker()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.OemPlus, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void PreviousMarker()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.OemMinus, ModifierKeys.None));
    }

    /// <summary>
    /// A null node gives a null OutputTypes, which is not equal to Image, so IsImage is false.
    /// </summary>
    private bool IsImage => CurrentFileNode?.OutputTypes == NodeDataTypes.Image;
    /// <summary>
    /// For an image node on the interrogate tab with a file set, the gate is true but IsImage is
    /// true, so this yields false.
    /// </summary>
    private bool CanCreateReference => CanExecuteInterrogateCommands && !IsImage;

    [RelayCommand(CanExecute = nameof(CanCreateReference))]
    private void CreateSubclip()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.S, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanCreateReference))]
    private void MarkOut()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.O, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanCreateReference))]
    private void MarkIn()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.I, ModifierKeys.None));
    }

    [RelayCommand]
    private void NewProject()
    {
        _Messenger.Send(new NewProjectMessage());
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void StepRight()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.Right, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void StepLeft()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.Left, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void Reverse()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.J, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void TogglePause()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.Space, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void FastForward()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.L, ModifierKeys.None));
    }

    /// <summary>
    /// Sends H, the same key as GotoPreviousFile, but has no CanExecute, so it stays enabled on
    /// every tab.
    /// </summary>
    [RelayCommand]
    private void SkipNextFile()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.H, ModifierKeys.None));
    }

    /// <summary>
    /// Sends OemSemicolon, the same key as GotoNextFile, and also has no CanExecute.
    /// </summary>
    [RelayCommand]
    private void SkipPreviousFile()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.OemSemicolon, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void FitContent()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.D0, ModifierKeys.Control));
    }

    [RelayCommand(CanExecute = nameof(CanCreateReference))]
    private void AddMarker()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.M, ModifierKeys.None));
    }

    /// <summary>
    /// Subclip and marker nodes disable the jump commands outright; any other node, or none, falls
    /// back to the interrogate gate.
    /// </summary>
    private bool CanJumpFrame()
    {
        var shouldCheck = false;
        // Type patterns match only non-null nodes, so a null node leaves shouldCheck false.
        switch (CurrentFileNode)
        {
            case SubclipInputNode:
            case MarkerInputNode:
                shouldCheck = true;
                break;
        }

        // For example, a MarkerInputNode on the interrogate tab with a file set still returns
        // false here.
        if (shouldCheck)
            return false;

        return CanExecuteInterrogateCommands;
    }

    [RelayCommand(CanExecute = nameof(CanJumpFrame))]
    private void JumpToFirstFrame()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.Home, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanJumpFrame))]
    private void JumpToLastFrame()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.End, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void CycleAudio()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.A, ModifierKeys.None));
    }
    
    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void CycleVideo()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.V, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void SeekToLeft()
    {
        // Control plus Left; OpenSeekToLeft below adds Shift to the same key.
        _Messenger.Send(new HotKeyClickedMessage(Key.Left, ModifierKeys.Control));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void SeekToRight()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.Right, ModifierKeys.Control));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void OpenSeekToLeft()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.Left, ModifierKeys.Control | ModifierKeys.Shift));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void OpenSeekToRight()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.Right, ModifierKeys.Control | ModifierKeys.Shift));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void GoTo()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.G, ModifierKeys.Control));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void UndockRedock()
    {
        // F11, while Redock sends Escape; both are gated the same way.
        _Messenger.Send(new HotKeyClickedMessage(Key.F11, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void Redock()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.Escape, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void HandleResumeMarker()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.R, ModifierKeys.Control));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void GotoParentFile()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.F, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void GotoPreviousFile()
    {
        // Sends H like SkipNextFile, but only when the interrogate gate is true.
        _Messenger.Send(new HotKeyClickedMessage(Key.H, ModifierKeys.None));
    }

    [RelayCommand(CanExecute = nameof(CanExecuteInterrogateCommands))]
    private void GotoNextFile()
    {
        _Messenger.Send(new HotKeyClickedMessage(Key.OemSemicolon, ModifierKeys.None));
    }
    #endregion
}
