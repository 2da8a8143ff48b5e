/*
 * Wraps a designer canvas whose input items are added as InputNode, numbers non-input nodes
 * through a resource converter, and sizes its own height to the lowest child.
 */
using INPUT.ViewModels.Nodes;
using INPUT.Views.Diagram.DiagramDesigner;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace INPUT.Views.Workflows;

public partial class HistoryDesigner : UserControl
{
    public HistoryDesigner()
    {
        // Registered before InitializeComponent so the XAML can resolve this resource by key while
        // loading.
        Resources[nameof(NodeCounter)] = new NodeCounter();
        InitializeComponent();

        Designer.AddInputItem = (n, c) => Designer.AddItem<Diagram.InputNode>(n, c);
    }

    public void SizeToFit()
    {
        var selectionService = Designer.SelectionService;
        selectionService.ClearSelection();

        // If there's nothing to size to, stop here
        if (Designer.Children.Count == 0)
            return;

        var bottomMost = Designer.Children
                                  .OfType<FrameworkElement>()
                                  .Max(x => Canvas.GetTop(x) + x.ActualHeight);

        // Example: a lowest child bottom at 410.3 gives Height = ceil(442.3) = 443.
        Height = Math.Ceiling(bottomMost + 32);
    }

    /// <summary>
    /// Counts the non-input nodes once and hands out descending indices.
    /// </summary>
    private class NodeCounter : IValueConverter
    {
        int? Count { get; set; }
        int Index { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The count comes from the first value only and is cached, so later values are
            // ignored; non-enumerable input caches -1, making every call return UnsetValue.
            var count = Count ?? (Count = value is IEnumerable<INode> nodes ? nodes.Count(x => x is not IInputNode) : -1).Value;

            // Without any counted nodes there is no index to hand out
            if (count <= 0)
                return System.Windows.DependencyProperty.UnsetValue;

            // With 3 counted nodes, successive calls return 3, 2, 1, then 0, -1 and so on.
            var index = count - Index++;
            return index;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
