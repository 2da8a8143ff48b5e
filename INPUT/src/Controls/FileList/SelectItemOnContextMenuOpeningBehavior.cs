/*
 * Attaches to a TreeListView so that, when a context menu opens over an unselected row, the
 * selection is cleared and that row is selected. The menu then applies to the row under the
 * pointer. The handler listens to both the framework ContextMenuOpening event and this class's own
 * bubbling event. One delegate is added on attach and removed on detach.
 */
using System.Windows;
using System.Windows.Controls;
using INPUT.Utilities;
using MaterialDesignThemes.Wpf;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Controls.FileList;

public class SelectItemOnContextMenuOpeningBehavior : Behavior<TreeListView>
{
    /// <summary>
    /// A bubbling routed event that descendants can raise to run the same selection logic as a real
    /// context-menu opening.
    /// </summary>
    public static readonly RoutedEvent ContextMenuOpeningEvent =
        EventManager.RegisterRoutedEvent(
            nameof(ContextMenuOpeningEvent),
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(SelectItemOnContextMenuOpeningBehavior));

    public SelectItemOnContextMenuOpeningBehavior()
    {
        Handler = ContextMenuOpening;
    }

    private RoutedEventHandler Handler { get; }

    private void ContextMenuOpening(object sender, RoutedEventArgs e)
    {
        if (e.OriginalSource is not DependencyObject d)
            return;

        var treeListItem = VisualTreeHelpers.FindAncestor<TreeListViewItem>(d, null, false);
        // A selected row is left alone, so opening the menu over a multi-selection keeps it.
        if (treeListItem == null || treeListItem.IsSelected)
            return;

        AssociatedObject.SelectedItems.Clear();
        treeListItem.IsSelected = true;
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        // handledEventsToo is true, so the behavior runs even when an inner element has already
        // handled the opening.
        AssociatedObject.AddHandler(FrameworkElement.ContextMenuOpeningEvent, Handler, true);
        AssociatedObject.AddHandler(ContextMenuOpeningEvent, Handler);
    }

    protected override void OnDetaching()
    {
        AssociatedObject.RemoveHandler(FrameworkElement.ContextMenuOpeningEvent, Handler);
        AssociatedObject.RemoveHandler(ContextMenuOpeningEvent, Handler);
        base.OnDetaching();
    }
}
