using CommunityToolkit.Mvvm.Messaging;

using INPUT.Collections;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Services;

using System.ComponentModel;
using System.Collections.Specialized;

using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.Win32;

namespace INPUT.ViewModels;

/// <summary>
/// The job progress view model.
/// </summary>
public partial class JobProgressViewModel : ObservableRecipient,
    IRecipient<BeginProgressMessage>
{
    #region Public Properties

    /// <summary>
    /// The primary UI thread dispatcher.
    /// </summary>
    public IDispatcher Dispatcher { get; }

    /// <summary>
    /// Checks if any currently have a processing state.
    /// </summary>
    public bool AreAnyProcessing => AllProgressItems.Any(x => x.State == ProgressState.Processing);

    /// <summary>
    /// Checks if any currently have a non processing state
    /// </summary>
    public bool AreAnyCompleted => AllProgressItems.Any(x => x.State != ProgressState.Processing);

    /// <summary>
    /// All of the progress items.
    /// </summary>
    public ConcurrentCollection<ProgressItem> AllProgressItems { get; } = new();
    #endregion Public Properties

    #region Public Constructors

    /// <summary>
    /// Creates a new progress view model.
    /// </summary>
    /// <param name="messenger"></param>
    /// <param name="dispatcher"></param>
    public JobProgressViewModel(IMessenger messenger, IDispatcher dispatcher) : base(messenger)
    {
        Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        // Every add or remove re-wires item change handlers and refreshes AreAnyProcessing and the
        // clear command, so this must be hooked before any item can arrive through the messenger.
        AllProgressItems.CollectionChanged += CollectionChanged;
        // Registered last so that a BeginProgressMessage is only handled once the collection
        // handler is in place.
        Messenger.RegisterAll(this);
    }
    #endregion Public Constructors

    #region Relay Commands

    /// <summary>
    /// Cancels the processing state if any or deletes the item.
    /// </summary>
    /// <param name="item"></param>
    [RelayCommand]
    private void CancelOrDelete(object item)
    {
        var process = item as ProgressItem;

        if (process is null)
        {
            return;
        }

        // A running item is only cancelled here and stays in the list; it can be deleted by a
        // second call once its state leaves Processing.
        if (process.State is ProgressState.Processing)
        {
            process.Cancel();
            return;
        }

        AllProgressItems.Remove(process);
    }

    /// <summary>
    /// Removes all completed or failed items in the list.
    /// </summary>
    [RelayCommand(CanExecute = nameof(AreAnyCompleted))]
    private void ClearAllCompleted()
    {
        // Items still processing are kept, so running jobs are never dropped from the list.
        AllProgressItems.RemoveWhere(x => x.State != ProgressState.Processing);
    }
    #endregion Relay Commands

    #region Private Methods

    /// <summary>
    /// Handles the changeing of properties that are observables or reset.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void PropertyChanged(object sender, PropertyChangedEventArgs args)
    {
        OnPropertyChanged(nameof(AreAnyProcessing));
        // The command's CanExecute is raised through the UI dispatcher because item changes may
        // come from background threads.
        ClearAllCompletedCommand.DispatchCanExecuteChanged(Dispatcher);
    }

    /// <summary>
    /// Adds or removes the items and adds or removes the property changed events.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Unhooking removed items keeps them from raising refreshes on this view model after they
        // leave the list.
        e.OldItems?.OfType<ProgressItem>().ForEach(x => x.PropertyChanged -= PropertyChanged);

        e.NewItems?.OfType<ProgressItem>().ForEach(x => x.PropertyChanged += PropertyChanged);

        // A null property name asks for a refresh after any add or remove, so both flags are
        // recomputed even when no item state changed.
        PropertyChanged(sender, new PropertyChangedEventArgs(default));
    }
    #endregion Private Methods

    #region Message Receptions

    /// <summary>
    /// Starts a new process item.
    /// </summary>
    /// <param name="message"></param>
    public void Receive(BeginProgressMessage message)
    {
        AllProgressItems.Add(message.Item);
    }
    #endregion Message Receptions
}
