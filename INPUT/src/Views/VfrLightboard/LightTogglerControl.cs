/*
 * A WPF items control that places each item container on a canvas at an attached Position and lets
 * the user drag a box to check or uncheck the ToggleButtons under it. Items come from a binding to
 * PointData on the data context, and each Position sets Canvas.Left and Top on its element. Once
 * loaded, the control puts a SelectionAdorner over the template part PART_SelectionAdorner. A
 * mouse press on the control gives mouse capture to that adorner, which draws the box while
 * dragging and raises Selection on release. OnSelection then hit-tests the box and sets IsChecked
 * from the button used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace INPUT.Views.VfrLightboard;

public partial class LightTogglerControl :
    ItemsControl
{
    /// <summary>
    /// Null until OnLoaded finds the template part and an adorner layer; until then OnMouseDown
    /// starts no selection.
    /// </summary>
    private SelectionAdorner _SelectionAdorner;

    public static readonly DependencyProperty RegionOfInterestProperty =
        DependencyProperty.Register(nameof(RegionOfInterest), typeof(Rect), typeof(LightTogglerControl), new(null));

    /// <summary>
    /// AffectsRender makes any change re-render the control.
    /// </summary>
    public static readonly DependencyProperty LightSizeProperty =
        DependencyProperty.Register(nameof(LightSize), typeof(double), typeof(LightTogglerControl), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// Nullable so an element can be left unplaced; AffectsParentArrange makes the canvas
    /// re-arrange when a position changes.
    /// </summary>
    public static readonly DependencyProperty PositionProperty =
        DependencyProperty.RegisterAttached("Position", typeof(Point?), typeof(LightTogglerControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsRender, OnPositionChanged));

    public static Point? GetPosition(DependencyObject depObj)
    {
        ArgumentNullException.ThrowIfNull(depObj);
        return (Point?)depObj.GetValue(PositionProperty);
    }

    public static void SetPosition(DependencyObject depObj, Point? value)
    {
        ArgumentNullException.ThrowIfNull(depObj);
        depObj.SetValue(PositionProperty, value);
    }

    /// <summary>
    /// Places the element on the lights canvas at its position; a null position leaves it where
    /// the canvas puts unplaced children.
    /// </summary>
    private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // For example, a Point of (10, 20) gives Canvas.Left 10 and Canvas.Top 20.
        if (e.NewValue is Point position)
        {
            Canvas.SetLeft((UIElement)d, position.X);
            Canvas.SetTop((UIElement)d, position.Y);
        }
        else
        {
            d.ClearValue(Canvas.LeftProperty);
            d.ClearValue(Canvas.TopProperty);
        }
    }

    static LightTogglerControl()
    {
        // Points the control at its themed default style, which is where the PART_SelectionAdorner
        // template part must come from.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(LightTogglerControl), new FrameworkPropertyMetadata(typeof(LightTogglerControl)));
    }

    public LightTogglerControl()
    {
        this.Loaded += OnLoaded;
        HorizontalAlignment = HorizontalAlignment.Stretch;
        VerticalAlignment = VerticalAlignment.Stretch;
        // Binds ItemsSource to PointData on the current data context, so the items follow whatever
        // object is set as DataContext.
        SetBinding(ItemsSourceProperty, "PointData");
        // A Canvas-based panel is needed so the Canvas.Left and Top values set by Position take
        // effect.
        ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VfrCanvas)));
    }

    public Rect RegionOfInterest
    {
        get => (Rect)GetValue(RegionOfInterestProperty);
        set => SetValue(RegionOfInterestProperty, value);
    }

    public double LightSize
    {
        get => (double)GetValue(LightSizeProperty);
        set => SetValue(LightSizeProperty, value);
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
        base.OnMouseDown(e);
        if (_SelectionAdorner is not { } adorner) { return; }
        // Capture moves to the adorner, so it receives the move and release events for the drag
        // even when the pointer leaves the control.
        adorner.CaptureMouse();
    }

    private void OnSelection(object sender, (MouseButton mouse, Rect selection) eventArgs)
    {
        var (mouse, selection) = eventArgs;
        List<ToggleButton> buttons = [];
        // ToggleButtons are gathered in the filter callback, which runs as the hit test walks the
        // visual tree, and the result callback does no work.
        VisualTreeHelper.HitTest(
            this,
            target =>
            {
                if (target is ToggleButton button) { buttons.Add(button); }
                return HitTestFilterBehavior.Continue;
            },
            _ => HitTestResultBehavior.Continue,
            new GeometryHitTestParameters(new RectangleGeometry(selection)));
        // Left button checks every gathered button; right, middle or any other button unchecks
        // them.
        buttons.ForEach(b => b.IsChecked = mouse is MouseButton.Left);
    }

    private void OnLoaded(object sender, RoutedEventArgs args)
    {
        // Unsubscribing first means the adorner is added only once, even if the control is loaded
        // again.
        Loaded -= OnLoaded;
        if (GetTemplateChild("PART_SelectionAdorner") is not UIElement element) { return; }
        // Without an adorner layer above the part, no adorner is made and box selection stays off.
        if ((AdornerLayer.GetAdornerLayer(element)) is null) { return; }
        AdornerLayer.GetAdornerLayer(element).Add(_SelectionAdorner = new(element));
        _SelectionAdorner.Selection += OnSelection;
    }

    private partial class VfrCanvas :
        Canvas
    {
        /// <summary>
        /// Reused drawing: each Open replaces its content rather than adding to it.
        /// </summary>
        private readonly DrawingGroup _BackgroundDrawing = new();

        public VfrCanvas() { }

        private void OnViewboxTransformChanged(object sender, EventArgs args) => Dispatcher.Invoke(InvalidateVisual);

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            Size size = base.ArrangeOverride(arrangeSize);
            // Redraws the background at the arranged size, so the hit area follows the panel's
            // size.
            RenderBackground(size);
            return size;
        }

        /// <summary>
        /// Fills the whole canvas with a transparent background, so presses between the lights
        /// still reach the control.
        /// </summary>
        private void RenderBackground(Size size)
        {
            using DrawingContext context = _BackgroundDrawing.Open();
            context.DrawRectangle(Brushes.Transparent, null, new Rect(size));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            ArgumentNullException.ThrowIfNull(drawingContext);
            RenderBackground(RenderSize);
            drawingContext.DrawDrawing(_BackgroundDrawing);
            base.OnRender(drawingContext);
        }
    }

    private class SelectionAdorner :
        Adorner
    {
        /// <summary>
        /// Drawn once by OnRender; RenderBox reopens it to change what is shown.
        /// </summary>
        private readonly DrawingGroup _SelectionBox;
        /// <summary>
        /// Null while no drag is in progress; set by the first move after capture.
        /// </summary>
        private Point? _Anchor;
        private Point _Corner;

        public event EventHandler<(MouseButton mouse, Rect selection)> Selection;

        public SelectionAdorner(UIElement element)
            : base(element)
        {
            _SelectionBox = new();
            // An empty handler means Selection always has at least one subscriber.
            Selection += delegate { };
        }

        /// <summary>
        /// Example: anchor (50, 40) and corner (20, 60) give Rect(20, 40, 30, 20), so dragging in
        /// any direction yields a positive size.
        /// </summary>
        private Rect? CurrentSelection => _Anchor is { } origin
            ? new Rect
            (
                Math.Min(origin.X, _Corner.X),
                Math.Min(origin.Y, _Corner.Y),
                Math.Abs(origin.X - _Corner.X),
                Math.Abs(origin.Y - _Corner.Y)
            )
            : null;

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            drawingContext.DrawDrawing(_SelectionBox);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_Anchor is not { } anchor)
            {
                // The first move sets the anchor, not the press, so the box starts where the
                // pointer first moved.
                _Anchor = _Corner = e.GetPosition(this);
            }
            else
            {
                _Corner = e.GetPosition(this);
            }
            RenderBox();
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (CurrentSelection is { } selection)
            {
                // Raised before capture is released, because losing capture clears _Anchor and
                // CurrentSelection would then be null.
                Selection?.Invoke(this, (e.ChangedButton, selection));
            }
            base.OnMouseUp(e);
            ReleaseMouseCapture();
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            // Clearing the anchor makes RenderBox leave the drawing empty, which erases the box.
            _Anchor = null;
            base.OnLostMouseCapture(e);
            RenderBox();
        }

        protected void RenderBox()
        {
            using DrawingContext drawingContext = _SelectionBox.Open();
            // Returning right after Open still commits empty content, which is how the box is
            // cleared.
            if (CurrentSelection is not { } currentSelection) { return; }
            // Crimson while the right button is held, matching the uncheck that a right release
            // will do.
            Color highlight = Mouse.RightButton is MouseButtonState.Pressed
                ? Colors.Crimson
                : SystemColors.HighlightColor;
            Point screenTopLeft = AdornedElement.PointToScreen(new(0, 0));
            PresentationSource presentationSource = PresentationSource.FromVisual(AdornedElement);
            // Screen length of one unit along the adorned element's x axis, which includes its
            // transforms and display scaling.
            Vector onePixelVector = AdornedElement.PointToScreen(new(1, 0)) - screenTopLeft;
            double pixelSize = 96d;
            // M11 is the device scale: for example 1.5 gives 144.
            double? dpiScale = presentationSource?.CompositionTarget?.TransformToDevice.M11 is { } scale
                ? pixelSize * scale
                : null;
            // Example: scale 1.5 and a screen unit length of 3 give 144 / 3 = 48, then 48 / 96 =
            // 0.5 as the pen width. Without a presentation source the width is 1 divided by the
            // unit length.
            double dpiAdjustedPixelSize = dpiScale.GetValueOrDefault(96) / onePixelVector.Length;
            dpiAdjustedPixelSize /= 96d;
            drawingContext.DrawRectangle
            (
                new SolidColorBrush(highlight) { Opacity = 0.5d },
                new Pen(new SolidColorBrush(highlight), 1 * dpiAdjustedPixelSize),
                currentSelection
            );
        }
    }
}
