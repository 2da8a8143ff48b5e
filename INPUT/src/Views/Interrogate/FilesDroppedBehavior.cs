using System.Windows;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib;
using INPUT.ViewModels.FileList;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Views.Interrogate;

/// <summary>
/// A behavior that allows files from windows explorer to be dropped onto an element to be opened in the interrogate step.
/// </summary>
public class FilesDroppedBehavior : Behavior<FrameworkElement>
{
    private readonly IMessenger _Messenger;

    /// <summary>
    /// In the designer the service locator is unavailable, so the default weak messenger is used
    /// instead.
    /// </summary>
    public FilesDroppedBehavior() => _Messenger = CommunityToolkit.Mvvm.WpfMvvmExtensions.IsInDesignMode ? WeakReferenceMessenger.Default : Locator.GetRequiredService<IMessenger>();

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
        // Only a non-empty file path array is forwarded; other dropped formats are ignored.
        if (args.Data.GetData(DataFormats.FileDrop) is string[] arr && arr.Length > 0)
            _Messenger.Send(new FileListPathsDropped(Group: null, 0, arr));
    }
}
