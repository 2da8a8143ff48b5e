/*
 * Base for progress entries that hold a state and an optional progress value, and take progress
 * reports through IProgress<int>. Changes to State drive the side effects: moving away from
 * Unknown sends a BeginProgressMessage over the messenger, and entering Cancelled cancels the
 * optional CancellationManager. Cancel only sets State, so cancellation goes through the change
 * handler.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Utilities;
using INPUT.Services;

namespace INPUT.ViewModels;

public abstract partial class ProgressItem(IMessenger messenger, CancellationManager? cancellation = null)
    : ObservableRecipient(messenger), IProgress<int>
{
    /// <summary>
    /// A change to State runs OnStateChanged and also raises a change notice for Description.
    /// </summary>
    [ObservableProperty][NotifyPropertyChangedFor(nameof(Description))] private ProgressState _State;
    [ObservableProperty] private int? _Progress;

    protected ProgressItem(IMessenger messenger) : this(messenger, null)
    {
    }

    /// <summary>
    ///     用于创建可取消任务的token<br />
    ///     为<see langword="null" />时任务不支持取消，参见<see cref="CanCancel" /><br />
    /// </summary>
    protected CancellationManager? CancellationManager { get; } = cancellation;

    /// <summary>
    ///     如果为<see langword="true" />，则任务支持取消操作<br />
    ///     如果为<see langword="false" />，则任务不支持取消操作，调用<seealso cref="Cancel" />不会触发取消操作。
    /// </summary>
    public bool CanCancel => CancellationManager is not null;

    /// <summary>
    ///     进度项简介
    /// </summary>
    public virtual string Description { get; }


    /// <summary>
    ///     开始执行时间
    /// </summary>
    public DateTime StartTime { get; } = DateTime.Now;

    /// <summary>
    ///     取消
    /// </summary>
    public virtual void Cancel()
    {
        State = ProgressState.Cancelled;
    }

    /// <summary>
    /// This is an explicit implementation, so callers reach it only through an IProgress&lt;int&gt;
    /// reference; each reported value replaces Progress.
    /// </summary>
    void IProgress<int>.Report(int value)
    {
        Progress = value;
    }

    partial void OnStateChanged(ProgressState oldValue, ProgressState newValue)
    {
        // The switch tests the old value, so the begin message is sent whenever State leaves
        // Unknown, not when it is set to Unknown.
        switch (oldValue)
        {
            case ProgressState.Unknown:
                Messenger.Send(new BeginProgressMessage(this));
                break;
        }

        if (newValue == ProgressState.Cancelled)
            CancellationManager?.Cancel();
    }
}
