/*
 * Draws a drop-insertion marker for drag-and-drop: a line with a small circle at its start, drawn
 * over an items control. OnRender finds the ItemsControl under the drop and picks the item
 * container the marker should sit against. GetAdornerData turns that container's bounds into line
 * and circle points in the adorned element's coordinates. DrawAdorner then draws them with an
 * accent-brush pen when that resource is found, or else with the base adorner's pen. The circle
 * geometry is built once, frozen and shared by every instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using GongSolutions.Wpf.DragDrop;
using GongSolutions.Wpf.DragDrop.Utilities;

namespace INPUT.Views.Mapping.ProjectMap;

public partial class DropInsertionAdorner : DropTargetAdorner
{
    /// <summary>
    /// Centered at the origin so one frozen geometry can be moved into place with a transform on
    /// each render.
    /// </summary>
    private static readonly Lazy<EllipseGeometry> _Circle = new(
        () =>
        {
            var circle = new EllipseGeometry() { Center = new(0, 0), RadiusY = EllipseSize, RadiusX = EllipseSize };
            circle.Freeze();
            return circle;
        });

    /// <summary>
    /// Radius on both axes; also added to the line's start so the line begins past the circle.
    /// </summary>
    private const double EllipseSize = 4;

    /// <summary>
    /// Inset for the line's start; an empty list shifts the line by twice this, 8 units.
    /// </summary>
    private const int Padding = 4;

    // Copied reflectively from GongSolutions.Wpf.DragDrop
    internal static ItemsControl? GetItemsControl(IDropInfo dropInfo)
    {
        // Targets that are not items controls get no marker, and OnRender returns early.
        if (dropInfo.VisualTarget is not ItemsControl itemsControl)
        {
            return null;
        }

        // With an item under the pointer, the owner of its container is used, which in nested
        // controls can be an inner control rather than the drop target.
        if (dropInfo.VisualTargetItem is not { } targetItem)
        {
            return itemsControl;
        }

        return ItemsControl.ItemsControlFromItemContainer(targetItem);
    }

    // Copied reflectively from GongSolutions.Wpf.DragDrop
    internal static UIElement CalculateAdornerTargetItem(
        IDropInfo dropInfo,
        ItemsControl itemParent,
        int itemsCount)
    {
        // Clamps an end-of-list insert to the last item so a container can be found; e.g. with 5
        // items, InsertIndex 5 becomes 4, and GetAdornerData later moves the line to that item's
        // bottom edge.
        var actualInsertIndex = Math.Min(dropInfo.InsertIndex, itemsCount - 1);
        var newInsertIndex = actualInsertIndex;
        var group = dropInfo.TargetGroup;

        if (group is not null)
        {
            if (group.IsBottomLevel)
            {
                // After the last item of a bottom-level group, the marker is attached to the
                // preceding container, unless the insert is at the very end of the whole list.
                if (dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem))
                {
                    if (group.Items.IndexOf(dropInfo.TargetItem) == group.ItemCount - 1
                        && dropInfo.InsertIndex != itemsCount)
                    {
                        newInsertIndex--;
                    }
                }
            }
        }

        UIElement result = (UIElement)itemParent.ItemContainerGenerator.ContainerFromIndex(newInsertIndex);

        // ContainerFromIndex is the more natural way of getting the selected item container, but it fails for items deep down in the visual tree (e.g. in a TreeView), so only fall back if that approach fails.
        if (result == null && GongSolutions.Wpf.DragDrop.DragDrop.GetShowAlwaysDropTargetAdorner(itemParent))
        {
            result = itemParent; // fallback to the parent element.
        }

        // Any container that is still missing falls back to the parent, whatever the adorner flag
        // says.
        if (result == null)
        {
            result = itemParent; // null check
        }

        return result;
    }

    private static (double Width, double Height) GetViewportSize(ScrollViewer? scrollViewer)
    {
        // MaxValue leaves the Math.Min clamps in GetAdornerData without effect, so only a
        // scrollable axis is limited to the visible viewport.
        var viewportWidth = double.MaxValue;
        var viewportHeight = double.MaxValue;

        if (scrollViewer != null)
        {
            if (scrollViewer.ScrollableWidth > 0)
            {
                viewportWidth = scrollViewer.ViewportWidth;
            }

            if (scrollViewer.ScrollableHeight > 0)
            {
                viewportHeight = scrollViewer.ViewportHeight;
            }
        }

        return (viewportWidth, viewportHeight);
    }

    public DropInsertionAdorner(UIElement adornedElement, DropInfo dropInfo)
        : base(adornedElement, dropInfo)
    {
        // empty
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        var dropInfo = DropInfo;

        if (GetItemsControl(dropInfo) is not { } itemParent)
        {
            return;
        }

        // Compared against InsertIndex to detect an insert at the end.
        var itemsCount = itemParent.Items.Count;

        if (CalculateAdornerTargetItem(dropInfo, itemParent, itemsCount) is not { } itemContainer)
        {
            return;
        }

        var adornerData = GetAdornerData(itemParent, itemContainer, dropInfo, itemsCount);
        // May be null, in which case DrawAdorner draws nothing.
        var pen = GetPen(itemParent);
        
        DrawAdorner(drawingContext, pen, adornerData);
    }

    /// <summary>
    /// Draws the insertion line with the shared circle at its start; without a pen nothing is drawn.
    /// </summary>
    private static void DrawAdorner(DrawingContext drawingContext, Pen? pen, AdornerData adornerData)
    {
        if (pen is null)
        {
            return;
        }

        drawingContext.DrawLine(pen, adornerData.LineStart, adornerData.LineEnd);
        // Moves the origin-centered circle to its target point; the Pop below must match this
        // push.
        drawingContext.PushTransform(new TranslateTransform(adornerData.CircleCenter.X, adornerData.CircleCenter.Y));
        drawingContext.DrawGeometry(pen.Brush, pen, _Circle.Value);
        drawingContext.Pop();
    }

    private Pen? GetPen(ItemsControl itemsControl)
    {
        // The resource is looked up starting from the items control; on failure the base adorner's
        // pen is used instead.
        if (itemsControl.TryFindResource("AccentColorBrush") is not Brush brush)
        {
            return Pen;
        }

        return new(brush, 3);
    }

    private AdornerData GetAdornerData(ItemsControl itemParent, UIElement itemContainer, IDropInfo dropInfo, int itemsCount)
    {
        // Determine rectangle
        var rect = GetItemRectForAdornerData(itemContainer);

        // Determine viewport width/height for horizontal/vertical layout
        var (viewportWidth, viewportHeight) = GetViewportSize(dropInfo.TargetScrollViewer);

        // Determine target location geometry
        Point lineStart;
        Point lineEnd;
        Point circleCenter;

        if (dropInfo.VisualTargetOrientation == Orientation.Vertical)
        {
            // At the end of the list the line moves to the last container's bottom edge; in an
            // empty list it moves below any headers plus padding.
            if (dropInfo.InsertIndex == itemsCount)
            {
                if (itemsCount > 0)
                {
                    rect.Y += itemContainer.RenderSize.Height;
                }
                else
                {
                    // The horizontal offset does not respect the heights of GridView headers.
                    // Adorner is therefore rendered at the wrong location if GridView headers are visible.
                    // We need to correct it here by adding the missing height manually.
                    if (itemParent is ListView { View: GridView })
                    {
                        if (itemParent.GetVisualDescendent<GridViewHeaderRowPresenter>() is { } headerPresenter)
                        {
                            rect.Y += headerPresenter.RenderSize.Height;
                        }
                    }
                    else if (itemParent is DataGrid)
                    {
                        if (itemParent.GetVisualDescendent<DataGridColumnHeadersPresenter>() is { } headerPresenter)
                        {
                            rect.Y += headerPresenter.RenderSize.Height;
                        }
                    }

                    rect.Y += Padding * 2;
                }
            }

            // Keeps the line inside the viewport and off negative X; e.g. X -10, Right 300,
            // viewport 250 gives a line from (8, Y) to (250, Y) with the circle at (6, Y).
            double right = Math.Min(rect.Right, viewportWidth);
            double left = rect.X < 0 ? 0 : rect.X;

            // Horizontal line, circle moved a little to the left
            lineStart = new Point(left + Padding + EllipseSize, rect.Y);
            lineEnd = new Point(right, rect.Y);
            circleCenter = lineStart;
            circleCenter.Offset(-2, 0);
        }
        else
        {
            // Horizontal layout mirrors the vertical case, using widths and X positions instead of
            // heights and Y positions.
            if (dropInfo.InsertIndex == itemsCount)
            {
                if (itemsCount > 0)
                {
                    rect.X += itemContainer.RenderSize.Width;
                }
                else
                {
                    rect.X += Padding * 2;
                }
            }

            // The line is clamped to the viewport's height, and the circle sits 2 units above the
            // line's start.
            double top = rect.Y < 0 ? 0 : rect.Y;
            double bottom = Math.Min(rect.Bottom, viewportHeight);

            lineStart = new Point(rect.X, top + Padding);
            lineEnd = new Point(rect.X, bottom);
            circleCenter = lineStart;
            circleCenter.Offset(0, -2);
        }
        
        return new(circleCenter, lineStart, lineEnd);
    }

    protected virtual Rect GetItemRectForAdornerData(UIElement itemContainer)
    {
        // The container's top-left corner is translated into the adorned element's coordinates and
        // paired with its rendered size; this method is virtual so subclasses can supply other
        // bounds.
        return new(itemContainer.TranslatePoint(new Point(), AdornedElement), itemContainer.RenderSize);
    }

    private record AdornerData(Point CircleCenter, Point LineStart, Point LineEnd);
}
