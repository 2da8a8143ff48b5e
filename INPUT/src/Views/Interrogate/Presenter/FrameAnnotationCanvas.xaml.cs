using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;

namespace INPUT.Views.Interrogate.Presenter;

public partial class FrameAnnotationCanvas
{
    public static Cursor Pen { get; } = new(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources/Cursors/PenCursor.cur"), true);
    public static Cursor Eraser { get; } = new(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources/Cursors/EraserCursor.cur"), true);
    public AddDrawingMode Mode { get => (AddDrawingMode)GetValue(ModeProperty); set => SetValue(ModeProperty, value); }
    public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(nameof(Mode), typeof(AddDrawingMode), typeof(FrameAnnotationCanvas), new PropertyMetadata(defaultValue: AddDrawingMode.None));
    public double AnnotationThickness { get => (double)GetValue(AnnotationThicknessProperty); set => SetValue(AnnotationThicknessProperty, value); }
    public static readonly DependencyProperty AnnotationThicknessProperty = DependencyProperty.Register(nameof(AnnotationThickness), typeof(double), typeof(FrameAnnotationCanvas), new PropertyMetadata(defaultValue: 3d));
    public static RoutedCommand SetModeCommand { get; } = new();
    public static RoutedCommand SetInkColorCommand { get; } = new();
    public static RoutedCommand EraseAllCommand { get; } = new();
    public static RoutedCommand SetAnnotationThicknessCommand { get; } = new();

    static FrameAnnotationCanvas()
    {
        // This assumes Foreground is a SolidColorBrush; any other brush throws on the cast.
        ForegroundProperty.OverrideMetadata(typeof(FrameAnnotationCanvas), new FrameworkPropertyMetadata((o, e) => ((FrameAnnotationCanvas)o).inkCanvas.DefaultDrawingAttributes.Color = ((SolidColorBrush)e.NewValue).Color));
    }

    public FrameAnnotationCanvas() => InitializeComponent();

    /// <summary>
    /// Only the drawing canvas is cleared. Collected ink strokes are already moved there, so
    /// nothing is left on the ink canvas.
    /// </summary>
    public void EraseAll() => drawingCanvas.Children.Clear();

    private Point _Start;
    private Shape? _ActiveShape;

    public virtual void AddShape(Shape shape)
    {
        drawingCanvas.Children.Add(shape);
        shape.BindStrokeThickness(AnnotationThickness);
    }

    private void InkCanvasStrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
    {
        // get the stroke
        var stroke = e.Stroke;

        // create a poly line technically to remain on the same plane as the mouse event
        var polyline = new Polyline { Stroke = Foreground.Clone() };
        // Ink is copied into a Polyline on the drawing canvas. The eraser hit test and EraseAll
        // then cover it like any other shape.
        var collectedPoints = new PointCollection();

        // just add the points to the trace
        foreach (var point in from sp in stroke.StylusPoints select new Point(sp.X, sp.Y))
            collectedPoints.Add(point);

        // set the points
        polyline.Points = collectedPoints;

        // add the shape
        AddShape(polyline);

        // remove the initial stroke
        inkCanvas.Strokes.Remove(e.Stroke);
    }

    private void DrawingCanvasMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Handled stops the press from bubbling further up.
        e.Handled = true;
        // Capture keeps move and up events coming to the canvas even when the pointer leaves it.
        drawingCanvas.CaptureMouse();
    }

    private void DrawingCanvasGotMouseCapture(object sender, MouseEventArgs e)
    {
        // Shapes are created when capture is gained, not on mouse down. None and Erase give no
        // shape, so in Erase mode capture only drives hit testing.
        Shape? shape = Mode switch
        {
            AddDrawingMode.Arrow => new Path(),
            AddDrawingMode.Ellipse => new Ellipse(),
            AddDrawingMode.Rectangle => new Rectangle(),
            _ => null
        };
        if (shape is null)
            return;
        // The brush is cloned so a later Foreground change does not recolour marks already drawn.
        shape.Stroke = Foreground.Clone();
        shape.StrokeStartLineCap = PenLineCap.Round;
        _Start = e.GetPosition(drawingCanvas);
        _ActiveShape = shape;
        AddShape(shape);
    }

    internal static IEnumerable<PathFigure> CreateArrowFigures(Point start, Point end)
    {
        // create the shaft and its angle
        yield return new PathFigure(end, new LineSegment[] { new(start, true) }, false);
        // Each barb is 12 units long at 150 and 210 degrees from the shaft direction, so 30
        // degrees either side of it, pointing back. With start (0,0) and end (10,0), theta is 0
        // and one barb ends near (-0.39,-6).
        var theta = Math.Atan2(end.Y - start.Y, end.X - start.X);
        // 3.6651914291880923 is 210 degrees in radians
        yield return new PathFigure(end, new LineSegment[] { new(new Point { X = end.X + 12 * Math.Cos(theta + 3.6651914291880923),
                                Y = end.Y + 12 * Math.Sin(theta + 3.6651914291880923) }, true) }, false);
        // 2.6179938779914944 is 150 degrees in radians
        yield return new PathFigure(end, new LineSegment[] { new(new Point { X = end.X + 12 * Math.Cos(theta + 2.6179938779914944),
                                Y = end.Y + 12 * Math.Sin(theta + 2.6179938779914944) }, true) }, false);
    }

    private void DrawingCanvasMouseMove(object sender, MouseEventArgs e)
    {
        // only when captured
        if (!drawingCanvas.IsMouseCaptured)
            return;
        // grab the position
        var position = e.GetPosition(drawingCanvas);
        // Erasing removes whatever child is under the pointer while dragging. The canvas itself is
        // never removed.
        if (Mode == AddDrawingMode.Erase)
        {
            // get the hit test result
            var hitTestResult = drawingCanvas.InputHitTest(position);
            // cast the result
            var shape = hitTestResult as UIElement;
            // if not the base
            if (hitTestResult != drawingCanvas && shape is not null)
                // remove it
                drawingCanvas.Children.Remove(shape);
            return;
        }
        switch (_ActiveShape)
        {
            // Min and Abs let the drag go in any direction. Start (50,50) to (20,80) gives left
            // 20, top 50, width 30, height 30.
            case Ellipse or Rectangle:
                // set the top, at the logical minimum (start and end are anywhere around what we want the top to be)
                Canvas.SetTop(_ActiveShape, Math.Min(_Start.Y, position.Y));
                // set the left, at the logical minimum (start and end are anywhere around what we want the left to be)
                Canvas.SetLeft(_ActiveShape, Math.Min(_Start.X, position.X));
                // set the height based on the difference of the start and end heights with a logical minimum of 0
                _ActiveShape.Height = Math.Abs(_Start.Y - position.Y);
                // set the width based on the difference of the start and end widths with a logical minimum of 0
                _ActiveShape.Width = Math.Abs(_Start.X - position.X);
                break;
            case Path arrowPath:
                // update the geometry
                arrowPath.Data = new PathGeometry(CreateArrowFigures(_Start, position));
                break;
        }
    }

    private void DrawingCanvasMouseUp(object sender, MouseButtonEventArgs e) => drawingCanvas.ReleaseMouseCapture();

    private void DrawingCanvasLostMouseCapture(object sender, MouseEventArgs e)
    {
        // A click without a drag leaves a shape of zero or unset size, which is dropped so no
        // invisible marks pile up.
        if (_ActiveShape is { ActualWidth: double.NaN or 0 } or { ActualHeight: double.NaN or 0 })
            drawingCanvas.Children.Remove(_ActiveShape);
        // Cleared so that later moves cannot resize a finished shape.
        _ActiveShape = null;
    }

    private void inkCanvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Ink width is divided by the Zoombox scale so it looks the same on screen at any zoom:
        // thickness 3 at scale 2 gives 1.5. With no Zoombox ancestor the thickness is divided by
        // itself, giving 1.
        inkCanvas.DefaultDrawingAttributes.Width = inkCanvas.DefaultDrawingAttributes.Height = AnnotationThickness / (INPUT.Utilities.VisualTreeHelpers.FindAncestor<Xceed.Wpf.Toolkit.Zoombox.Zoombox>(this)?.Scale ?? AnnotationThickness);
    }
}
