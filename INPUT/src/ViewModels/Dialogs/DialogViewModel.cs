/*
 * Base for dialog view models. It pairs an affirmative and a negative command with a Close event
 * that reports true or false. It also ties the affirmative command to validation, so that command
 * is enabled only while HasErrors is false. Derived classes override the CanExecute and On methods
 * to change this behaviour.
 */
#nullable disable
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;

namespace INPUT.ViewModels.Dialogs;

public abstract class DialogViewModel : ObservableValidator, IDialogViewModel
{
    protected IMessenger Messenger { get; }

    public event EventHandler<bool> Close;

    public IRelayCommand AffirmativeCommand { get; protected init; }

    public IRelayCommand NegativeCommand { get; }

    protected DialogViewModel(IMessenger messenger, IDispatcher dispatcher)
    {
        Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        Guard.IsNotNull(dispatcher);

        AffirmativeCommand = new RelayCommand(OnAffirmative, CanExecuteAffirmative);
        NegativeCommand = new RelayCommand(OnNegative, CanExecuteNegative);

        // The lambda reads AffirmativeCommand each time errors change, so a command that a derived
        // constructor assigns through the init accessor is refreshed too.
        ErrorsChanged += (_, _) => AffirmativeCommand.DispatchCanExecuteChanged(dispatcher);
    }

    protected virtual bool CanExecuteAffirmative()
    {
        return !HasErrors;
    }

    protected virtual bool CanExecuteNegative()
    {
        return true;
    }

    protected virtual void OnAffirmative()
    {
        Close?.Invoke(this, true);
    }

    protected virtual void OnNegative()
    {
        Close?.Invoke(this, false);
    }

    /// <summary>
    /// The default load step finishes immediately; dialogs that need asynchronous setup override
    /// it.
    /// </summary>
    public virtual Task OnLoadAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
