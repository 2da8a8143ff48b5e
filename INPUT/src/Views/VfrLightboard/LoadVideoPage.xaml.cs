/*
 * First page of the lightboard wizard. A file node dropped on the page goes to the view model's
 * load command, and the view model's frame preview comes back through a binding into PreviewImage.
 * A non-null preview switches to the preview visual state and lets the wizard move forward.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.VfrLightboard;
using INPUT.Utilities;

namespace INPUT.Views.VfrLightboard;

public partial class LoadVideoPage : INavigationItem
{
    public LoadVideoPage()
    {
        InitializeComponent();
        // This is a path binding on the DataContext, which the host sets after navigation, so
        // PreviewImage stays null until a view model is attached.
        SetBinding(PreviewImageProperty, nameof(VfrLightboardViewModel.FramePreview));
    }

    public static readonly DependencyProperty PreviewImageProperty =
        DependencyProperty.Register(nameof(PreviewImage), typeof(object), typeof(LoadVideoPage),
            new PropertyMetadata(null, OnPreviewImageChanged));

    public object? PreviewImage
    {
        get => GetValue(PreviewImageProperty);
        set => SetValue(PreviewImageProperty, value);
    }
    
    bool INavigationItem.CanGoBack => true;
    bool INavigationItem.CanGoForward => PreviewImage is not null;

    private void LoadPreviewImageCommand_OnDrop(object sender, DragEventArgs e) {
        var nodes = e.Data.GetFileNodes();
        if (nodes is null || nodes.Count < 1)
            return;

        // Only the first dropped node is used, and it must be a file input node; anything else is
        // ignored.
        if (nodes[0] is not BaseFileInputNode node)
            return;

        if (DataContext is not VfrLightboardViewModel vm)
            return;

        vm.LoadNodeCommand.Execute(node);
    }

    private static void OnPreviewImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not LoadVideoPage page)
            return;

        VisualStateManager.GoToElementState(page, e.NewValue is not null ? "ShowPreview" : "MissingPreview", true);
        
        // CanGoForward reads PreviewImage, so routed commands such as Next must re-query
        // CanExecute when it changes.
        CommandManager.InvalidateRequerySuggested();
    }
}
