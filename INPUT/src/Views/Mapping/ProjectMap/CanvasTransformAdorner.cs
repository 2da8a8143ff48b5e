/*
 * Draws a move frame and eight resize handles over an element on a Canvas and turns thumb drags
 * into Canvas position and size changes. The constructor puts one move thumb and eight resize
 * thumbs into a VisualCollection, which the visual-child overrides expose to layout and rendering.
 * ArrangeOverride stretches the move thumb over the whole element and centers each handle on a
 * corner or edge midpoint taken from _Offsets. Dragging shifts Canvas.Left/Top of Container, or of
 * the adorned element when Container is null, and resize handles also set Width/Height. Handle
 * index, _Offsets order and GetCursor order must stay aligned.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using INPUT.Lib.Extensions;
using INPUT.Utilities;

namespace INPUT.Views.Mapping.ProjectMap;

public class CanvasTransformAdorner : Adorner
{
    public bool OnlyBorderGrab
    {
        get => (bool)GetValue(OnlyBorderGrabProperty);
        set => SetValue(OnlyBorderGrabProperty, value);
    }

    public static readonly DependencyProperty OnlyBorderGrabProperty = DependencyProperty.Register
    (
        nameof(OnlyBorderGrab),
        typeof(bool),
        typeof(CanvasTransformAdorner),
        new PropertyMetadata(false, (o, args) =>
        {
            var t = ((CanvasTransformAdorner)o).MoveThumb;
            // A null background leaves only the border hit-testable, so the element can be grabbed
            // just by its frame, while a transparent brush makes the whole area draggable.
            t.Background = args.NewValue is true ? null : Brushes.Transparent;
        })
    );

    private VisualCollection Visuals { get; }
    private Thumb MoveThumb { get; }
    private Thumb[] ResizeThumbs { get; }

    public UIElement? Container { get; set; }

    /// <summary>
    /// Handle centers relative to the element's middle, as fractions of its size, indexed like each
    /// handle's Tag.
    /// </summary>
    private static readonly (double, double)[] _Offsets = new (double, double)[]
    {
        (-0.5, -0.5),      // NW
        (0.0, -0.5),      // N
        (+0.5, -0.5),      // NE
        (-0.5, +0.0),      // W
        (+0.5, +0.0),      // E
        (-0.5, +0.5),      // SW
        (-0.0, +0.5),      // S
        (+0.5, +0.5),      // SE
    };

    public CanvasTransformAdorner(UIElement adornedElement) : base(adornedElement)
    {
        var accent = (Brush)FindResource("MahApps.Brushes.Accent3");

        // Move and resize act on this ContentPresenter ancestor's Canvas position when one is
        // found.
        Container = VisualTreeHelpers.FindAncestor<ContentPresenter>(adornedElement);

        Visuals = new VisualCollection(this);

        // Forgiveness 6 widens the grab area past the visible frame.
        MoveThumb = new TransformThumb(6)
        {
            Background = OnlyBorderGrab ? null : Brushes.Transparent,
            BorderThickness = new Thickness(2),
            BorderBrush = accent,
            Cursor = Cursors.ScrollAll
        };

        // Tag holds the handle index 0-7 that ResizeThumb_DragDelta reads back.
        ResizeThumbs = Enumerable.Range(0, 8).Select(i => new TransformThumb
        {
            Width = 8,
            Height = 8,
            Background = Brushes.White,
            BorderBrush = accent,
            BorderThickness = new Thickness(1),
            Cursor = GetCursor(i),
            Tag = i
        }).ToArray();

        MoveThumb.DragDelta += MoveThumb_DragDelta;
        Visuals.Add(MoveThumb);
        ResizeThumbs.ForEach(t =>
        {
            t.DragDelta += ResizeThumb_DragDelta;
            Visuals.Add(t);
        });
    }

    private static Cursor GetCursor(int position)
    {
        // NW  N    NE
        // W   X    E
        // SW  S    SE
        return position switch
        {
            0 => Cursors.SizeNWSE,
            1 => Cursors.SizeNS,
            2 => Cursors.SizeNESW,
            3 => Cursors.SizeWE,
            4 => Cursors.SizeWE,
            5 => Cursors.SizeNESW,
            6 => Cursors.SizeNS,
            7 => Cursors.SizeNWSE,
            _ => throw new ArgumentOutOfRangeException(nameof(position))
        };
    }

    private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        var container = Container ?? AdornedElement;

        var l = Canvas.GetLeft(container) + e.HorizontalChange;
        var t = Canvas.GetTop(container) + e.VerticalChange;

        // Clamped at 0 so the element cannot leave the canvas past its left or top edge.
        Canvas.SetLeft(container, Math.Max(0, l));
        Canvas.SetTop(container, Math.Max(0, t));
    }

    private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        if (AdornedElement is not FrameworkElement element) return;
        if (sender is not Thumb thumb) return;
        if (thumb.Tag is not int i) return;

        // handle: NW  N   NE
        //          W  X  E
        //         SW  S  SE
        var x = i is 0 or 3 or 5 ? -e.HorizontalChange : 0;
        // West and north handles use the negated delta, so dragging outward grows the size and
        // later moves the origin. Example: NW dragged by (-5, -3) gives x=5, y=3, w=5, h=3, so
        // width grows 5, height grows 3 and Left/Top drop by 5 and 3.
        var y = i is 0 or 1 or 2 ? -e.VerticalChange : 0;

        // East-side handles add the raw horizontal change.
        var w = x + (i switch
        {
            2 or 4 or 7 => e.HorizontalChange,
            _ => 0
        });

        var h = y + (i is 5 or 6 or 7 ? e.VerticalChange : 0);

        // Width and height never go below 10.
        element.Width = Math.Max(10, element.ActualWidth + w);
        // The position shift below is skipped once ActualWidth or ActualHeight is 10 or less, so a
        // west or north drag at minimum size does not slide the element.
        element.Height = Math.Max(10, element.ActualHeight + h);

        (Container ?? element).SetCurrentValue(Canvas.LeftProperty, Canvas.GetLeft(Container ?? element) - (element.ActualWidth > 10 ? x : 0));
        (Container ?? element).SetCurrentValue(Canvas.TopProperty, Canvas.GetTop(Container ?? element) - (element.ActualHeight > 10 ? y : 0));
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        MoveThumb.Arrange(new Rect(finalSize));
        foreach (var (thumb, (x, y)) in ResizeThumbs.Zip(_Offsets))
        {
            var w = thumb.DesiredSize.Width;
            var h = thumb.DesiredSize.Height;
            // Example: an 8-wide handle with offset +0.5 on a 100-wide element gives x2 = 100 - 4
            // = 96, centered on the right edge.
            var x2 = 0 + (0.5 + x) * finalSize.Width - w / 2;
            var y2 = 0 + (0.5 + y) * finalSize.Height - h / 2;
            thumb.Arrange(new Rect(x2, y2, w, h));
        }
        return finalSize;
    }

    /// <summary>
    /// Returning the collection's children lets WPF render and hit-test the thumbs.
    /// </summary>
    protected override Visual GetVisualChild(int index) => Visuals[index];

    protected override int VisualChildrenCount => Visuals.Count;


    class TransformThumb : Thumb
    {
        public TransformThumb(int forgiveness = 0)
        {
            var templateFactory = new FrameworkElementFactory(typeof(System.Windows.Controls.Border));

            FrameworkElementFactory x = new FrameworkElementFactory(typeof(System.Windows.Controls.Border));
            // The outer border is transparent and its negative margin pushes it outward by the
            // forgiveness width, enlarging the hit area without moving the visible inner border.
            templateFactory.SetValue(System.Windows.Controls.Border.BorderThicknessProperty, new Thickness(forgiveness));
            templateFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(-forgiveness));
            // The inner border binds to the thumb, so brushes set on the thumb later, as
            // OnlyBorderGrab does, reach the visual.
            x.SetBinding(System.Windows.Controls.Border.BorderThicknessProperty, new Binding(nameof(Border.BorderThickness)) { Source = this });
            x.SetBinding(FrameworkElement.WidthProperty, new Binding(nameof(Width)) { Source = this });
            x.SetBinding(FrameworkElement.HeightProperty, new Binding(nameof(Height)) { Source = this });
            x.SetBinding(System.Windows.Controls.Border.BackgroundProperty, new Binding(nameof(Background)) { Source = this });
            templateFactory.SetValue(System.Windows.Controls.Border.BorderBrushProperty, Brushes.Transparent);
            x.SetBinding(System.Windows.Controls.Border.BorderBrushProperty, new Binding(nameof(BorderBrush)) { Source = this });
            templateFactory.AppendChild(x);

            this.Template = new ControlTemplate(typeof(Thumb))
            {
                VisualTree = templateFactory
            };
        }
    }
}
