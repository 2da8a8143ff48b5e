/*
 * Picks a drag-preview template. Any enumerable item gets CollectionTemplate; otherwise the choice
 * goes to FallbackSelector, or to null when no fallback is set.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Controls.FileList;

public class DragTemplateSelector : DataTemplateSelector
{
    public DataTemplateSelector FallbackSelector { get; set; }

    public DataTemplate CollectionTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // A string is IEnumerable, so a string item also gets CollectionTemplate.
        if (item is IEnumerable)
            return CollectionTemplate;

        if (FallbackSelector != null)
            return FallbackSelector.SelectTemplate(item, container);

        return null;
    }
}
