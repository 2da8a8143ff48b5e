using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace INPUT.Views.Diagram.DiagramDesigner.Controls;

/// <summary>
/// Thumb that moves every selected DiagramItem together and keeps the group from passing the
/// canvas's left or top edge.
/// </summary>
public class DragThumb : Thumb
{
    public DragThumb()
    {
        DragDelta += DragThumb_DragDelta;
        PreviewMouseLeftButtonDown += DragThumb_PreviewMouseLeftButtonDown;
    }

    private void DragThumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is not DiagramItem designerItem)
            return;

        if (VisualTreeHelper.GetParent(designerItem) is not DesignerCanvas designer)
            return;

        if (!designerItem.IsSelected)
            return;

        // Only a selected item is raised, to z-index 100, so it draws above the other items while
        // dragged.
        designer.ResetZIndex();
        Panel.SetZIndex(designerItem, 100);
    }

    //Canvas bound moving behavior
    private void DragThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        if (DataContext is not DiagramItem designerItem)
            return;

        if (VisualTreeHelper.GetParent(designerItem) is not DesignerCanvas designer || !designerItem.IsSelected)
            return;

        // Start at MaxValue so the first item's position always becomes the minimum.
        var minLeft = double.MaxValue;
        var minTop = double.MaxValue;

        var selectedItems = designer.SelectionService.CurrentSelection.OfType<DiagramItem>().ToList();

        foreach (var item in selectedItems)
        {
            // We only need to take into account the minimum top and left of all selected items
            var left = Canvas.GetLeft(item);
            var top = Canvas.GetTop(item);

            // An unset position counts as 0, the canvas edge.
            minLeft = double.IsNaN(left) ? 0 : Math.Min(left, minLeft);
            minTop = double.IsNaN(top) ? 0 : Math.Min(top, minTop);
        }

        // Adjust drag change based on bounding values
        var deltaHorizontal = Math.Max(-minLeft, e.HorizontalChange);
        // Clamps the change so the leftmost or topmost item stops at 0. For example, minLeft 10
        // and a change of -25 give -10.
        var deltaVertical = Math.Max(-minTop, e.VerticalChange);

        foreach (var item in selectedItems)
        {
            // Extract left and top
            var left = Canvas.GetLeft(item);
            var top = Canvas.GetTop(item);

            // Update left and top based on if it's NaN
            left = double.IsNaN(left) ? 0 : left;
            top = double.IsNaN(top) ? 0 : top;

            // Update based on conditions
            var itemDeltaHorizontal = deltaHorizontal;
            var itemDeltaVertical = deltaVertical;
            item.UpdateMove(ref itemDeltaHorizontal, ref itemDeltaVertical);

            // Apply delta changes
            left += itemDeltaHorizontal;
            // UpdateMove takes per-item copies of the deltas, so any change it makes applies to
            // this item only.
            top += itemDeltaVertical;

            // Set left and top only when both are valid
            if (!double.IsNaN(left) && !double.IsNaN(top))
            {
                Canvas.SetLeft(item, left);
                Canvas.SetTop(item, top);
            }
        }
        // Requests a new measure pass after the items have moved.
        designer.InvalidateMeasure();
        // Marks the event handled so it does not bubble further.
        e.Handled = true;
    }
}
