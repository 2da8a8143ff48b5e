using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace INPUT.Views.NarrativeReport;

/// <summary>
/// A replacement for the standard <see cref="TabControl"/> that does not use the <i>Tabstrip Caching</i> functionality.
/// </summary>
public class UncachedTabControl : TabControl
{
    /// <summary>
    /// A fresh ContentControl per container means each tab builds its content anew instead of
    /// reusing a shared cached presenter.
    /// </summary>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        base.PrepareContainerForItemOverride(element, item);

        // Check to see that the container is a TabItem (not a ContentControl)
        if (element is TabItem tabItem)
        {
            // Wrap the item in a fresh ContentControl so its content is not cached
            tabItem.Content = new ContentControl { Content = item };
        }
    }

    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
        if (element is TabItem tabItem)
        {
            if (tabItem.Content is ContentControl contentControl)
            {
                // The ContentPresenter only exists once the template has been applied; a tab never
                // shown has no child, so nothing is cleared.
                if (VisualTreeHelper.GetChildrenCount(contentControl) > 0)
                {
                    if (VisualTreeHelper.GetChild(contentControl, 0) is ContentPresenter child)
                    {
                        // Clearing header, DataContext and content detaches the item from the
                        // recycled container so bindings stop targeting it.
                        tabItem.Header = null;
                        child.DataContext = null;
                        contentControl.Content = null;
                    }
                }
            }
        }

        base.ClearContainerForItemOverride(element, item);
    }
}
