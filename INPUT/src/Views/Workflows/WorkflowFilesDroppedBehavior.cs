/*
 * Behavior that listens for Drop on its element and forwards dropped file paths as a
 * WorkflowPathsDroppedMessage through an IMessenger; OnAttached subscribes the handler and
 * OnDetaching removes it.
 */
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib;
using INPUT.ViewModels.Tabs;
using Microsoft.Xaml.Behaviors;
using System.Windows;

namespace INPUT.Views.Workflows;

/// <summary>
/// Sends WorkflowPathsDroppedMessage when files are dropped.
/// </summary>
public class WorkflowFilesDroppedBehavior : Behavior<FrameworkElement>
{
    readonly IMessenger _Messenger;

    public WorkflowFilesDroppedBehavior()
    {
        // Outside design mode the messenger comes from the service locator; in the designer the
        // default weak-reference messenger is used.
        if (!WpfMvvmExtensions.IsInDesignMode)
        {
            _Messenger = Locator.GetRequiredService<IMessenger>();
            return;
        }

        _Messenger = WeakReferenceMessenger.Default;
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.Drop += AssociatedObject_Drop;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.Drop -= AssociatedObject_Drop;
        base.OnDetaching();
    }

    private void AssociatedObject_Drop(object sender, DragEventArgs args)
    {
        // Drops that carry no file list, or an empty one, send nothing.
        if (args.Data.GetData(DataFormats.FileDrop) is not string[] paths || paths.Length <= 0)
            return;

        _Messenger.Send(new WorkflowPathsDroppedMessage(paths));
    }
}
