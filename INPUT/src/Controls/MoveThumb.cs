/*
 * Lets a drag handle move an element around a Canvas, keeping it inside the canvas bounds. Each
 * drag delta is added to the element's Canvas.Left and Canvas.Top, and the result is clamped.
 * Nothing moves until ParentCanvas is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace INPUT.Controls
{
    public class MoveThumb : Thumb
    {
        public static readonly DependencyProperty ParentCanvasProperty =
        DependencyProperty.Register(
            "ParentCanvas",
            typeof(Canvas),
            typeof(MoveThumb),
            new PropertyMetadata(null));

        public static readonly DependencyProperty ItemProperty =
         DependencyProperty.Register(
             "Item",
             typeof(FrameworkElement),
             typeof(MoveThumb),
             new PropertyMetadata(null));

        public Canvas ParentCanvas
        {
            get => (Canvas)GetValue(ParentCanvasProperty);
            set => SetValue(ParentCanvasProperty, value);
        }

        public FrameworkElement Item
        {
            get => (FrameworkElement)GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        public MoveThumb()
        {
            DragDelta += MoveThumb_DragDelta;
        }

        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var parent = ParentCanvas;
            if (parent == null) return;

            // Without an Item, the thumb moves itself.
            var item = Item ?? this;

            // Canvas.GetLeft and GetTop return NaN when no position has been set, so an unplaced
            // element counts as being at 0.
            double NaNGuard(double value) =>
                double.IsNaN(value) ? 0 : value;

            double currentLeft = NaNGuard(Canvas.GetLeft(item)) + e.HorizontalChange;
            double currentTop = NaNGuard(Canvas.GetTop(item)) + e.VerticalChange;

            // The upper bound uses the thumb's own size. With a 500-wide canvas and a 100-wide
            // thumb, Left 380 plus a change of 50 gives 430, which is clamped to 400. Math.Max
            // keeps the bound at 0 or more, since Math.Clamp throws when the minimum exceeds the
            // maximum.
            item.SetCurrentValue(Canvas.LeftProperty,
                Math.Clamp(currentLeft, 0, Math.Max(0, parent.ActualWidth - ActualWidth)));

            // Same clamp vertically. SetCurrentValue keeps any binding on Canvas.Top in place.
            item.SetCurrentValue(Canvas.TopProperty,
                Math.Clamp(currentTop, 0, Math.Max(0, parent.ActualHeight - ActualHeight)));
        }

    }
}
