/*
 * Layers freehand ink and drawn shapes over a project map and passes them to the
 * MapCanvasViewModel found in the DataContext. Ink strokes are taken off the InkCanvas once
 * collected and turned into PenAnnotation objects. Mouse down, move and up on drawingCanvas drive
 * the view model's BeginAnnotation, UpdateAnnotation and CompleteAnnotation calls in that order,
 * with the mouse captured in between. In Erase mode, clicking or dragging over an annotation
 * removes it. Messenger messages move keyboard focus to a given annotation or back to MainGrid,
 * and annotations that gain focus are announced with FocusedAnnotationChangedMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
namespace INPUT.Views.Mapping.ProjectMap;

public partial class MapAnnotationCanvas : UserControl, IRecipient<FocusAnnotationMessage> {
    /// <summary>
    /// If an annotation element holds keyboard focus when Mode changes, focus moves to MainGrid, so
    /// the annotation is no longer focused under the new mode.
    /// </summary>
    public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(AddDrawingMode), typeof(MapAnnotationCanvas), new PropertyMetadata(AddDrawingMode.None, delegate(DependencyObject o, DependencyPropertyChangedEventArgs _) {
        // Get current focused element or last focused element
        if (Keyboard.FocusedElement is FrameworkElement frameworkElement && frameworkElement.DataContext is MapAnnotationViewModel && o is MapAnnotationCanvas mapAnnotationCanvas)
        {
            mapAnnotationCanvas.MainGrid.Focus();
        }
    }));

    public static readonly DependencyProperty AnnotationThicknessProperty = DependencyProperty.Register("AnnotationThickness", typeof(double), typeof(MapAnnotationCanvas), new PropertyMetadata(3.0, delegate(DependencyObject o, DependencyPropertyChangedEventArgs args)
    {
        var mapAnnotationCanvas = (MapAnnotationCanvas)o;
        // Width and Height of the ink tip both follow the thickness, so the default 3.0 gives a 3
        // by 3 tip.
        mapAnnotationCanvas.inkCanvas.DefaultDrawingAttributes.Width = mapAnnotationCanvas.inkCanvas.DefaultDrawingAttributes.Height = (double)args.NewValue;
    }));

    public AddDrawingMode Mode
    {
        get { return (AddDrawingMode)GetValue(ModeProperty); }
        set { SetValue(ModeProperty, value); }
    }

    public double AnnotationThickness
    {
        get { return (double)GetValue(AnnotationThicknessProperty); }
        set { SetValue(AnnotationThicknessProperty, value); }
    }

    public static readonly DependencyProperty ViewportProperty = DependencyProperty.Register("Viewport", typeof(Rect), typeof(MapAnnotationCanvas), new PropertyMetadata(Rect.Empty, delegate(DependencyObject o, DependencyPropertyChangedEventArgs args)
    {
        // The viewport reaches the view model only when the DataContext is a MapCanvasViewModel;
        // otherwise the value stays on the control.
        if (o is MapAnnotationCanvas mapAnnotationCanvas && mapAnnotationCanvas.DataContext is MapCanvasViewModel mapCanvasViewModel && args.NewValue is Rect rect)
        {
            mapCanvasViewModel.Viewport = rect;
        }
    }));

    public Rect Viewport
    {
        get { return (Rect)GetValue(ViewportProperty); }
        set { SetValue(ViewportProperty, value); }
    }

    /// <summary>
    /// Both cursors are loaded once, from files under the application base directory, and shared by
    /// every instance of the control.
    /// </summary>
    public static Cursor Pen { get; } = new(Path.Combine(AppContext.BaseDirectory, "Resources", "Images", "pen.cur"), true);
    public static Cursor Eraser { get; } = new(Path.Combine(AppContext.BaseDirectory, "Resources", "Images", "eraser.cur"), true);

    static MapAnnotationCanvas()
    {
        // Ink colour follows the control's Foreground, which the callback reads as a
        // SolidColorBrush.
        Control.ForegroundProperty.OverrideMetadata(typeof(MapAnnotationCanvas), new FrameworkPropertyMetadata(delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            ((MapAnnotationCanvas)o).inkCanvas.DefaultDrawingAttributes.Color = ((SolidColorBrush)e.NewValue).Color;
        }));
    }

    public MapAnnotationCanvas()
    {
        InitializeComponent();
        Locator.GetRequiredService<IMessenger>().RegisterAll(this);
        // The thickness callback runs only when the value changes, so the default thickness is
        // copied onto the ink tip here, at construction.
        DrawingAttributes defaultDrawingAttributes = inkCanvas.DefaultDrawingAttributes;
        DrawingAttributes defaultDrawingAttributes2 = inkCanvas.DefaultDrawingAttributes;
        double height = (defaultDrawingAttributes2.Width = AnnotationThickness);
        defaultDrawingAttributes.Height = height;
    }

    private void InkCanvasStrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
    {
        // The stroke is kept only as a PenAnnotation in the view model, not as ink on the
        // InkCanvas; without a MapCanvasViewModel it is simply dropped.
        inkCanvas.Strokes.Remove(e.Stroke);
        if (base.DataContext is MapCanvasViewModel mapCanvasViewModel)
        {
            // ForegroundColor is null when Foreground is not a SolidColorBrush, and each stylus
            // point becomes a plain Point in InkCanvas coordinates.
            mapCanvasViewModel.AddAnnotation(new PenAnnotation
            {
                ForegroundColor = (Foreground as SolidColorBrush)?.Color,
                Thickness = AnnotationThickness,
                Points = new List<Point>(e.Stroke.StylusPoints.Select((StylusPoint sp) => new Point(sp.X, sp.Y)))
            });
        }
    }

    private void DrawingCanvasMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Get current focused element or last focused element
        if (Keyboard.FocusedElement is FrameworkElement frameworkElement && frameworkElement.DataContext is MapAnnotationViewModel)
        {
            // While an annotation has keyboard focus, the press is left to it and no new
            // annotation is started.
            return;
        }

        if (!(base.DataContext is MapCanvasViewModel mapCanvasViewModel))
        {
            return;
        }

        mapCanvasViewModel.BeginAnnotation(e.GetPosition(drawingCanvas));
        // Capturing the mouse keeps move and up events coming to drawingCanvas outside its bounds,
        // and the erase drag in DrawingCanvasMouseMove checks IsMouseCaptured.
        e.Handled = true;
        drawingCanvas.CaptureMouse();
    }

    private void DrawingCanvasMouseMove(object sender, MouseEventArgs e)
    {
        Point position = e.GetPosition(drawingCanvas);
        if (!(base.DataContext is MapCanvasViewModel mapCanvasViewModel))
        {
            return;
        }

        switch (Mode)
        {
            // Only during a captured erase drag, the element under the pointer is hit-tested, and
            // one bound to a MapAnnotationViewModel is removed.
            case AddDrawingMode.Erase when drawingCanvas.IsMouseCaptured && drawingCanvas.InputHitTest(position) is FrameworkElement frameworkElement && frameworkElement.DataContext is MapAnnotationViewModel mapAnnotationViewModel:
                mapCanvasViewModel.RemoveAnnotation(mapAnnotationViewModel);
                break;
        }

        // UpdateAnnotation is called on every move in every mode, even with no button pressed.
        mapCanvasViewModel.UpdateAnnotation(position);
        e.Handled = true;
    }

    private void DrawingCanvasMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (base.DataContext is MapCanvasViewModel mapCanvasViewModel)
        {
            // CompleteAnnotation runs on any mouse up, even one without a matching
            // BeginAnnotation, and capture is released after it.
            mapCanvasViewModel.CompleteAnnotation(e.GetPosition(drawingCanvas));
            drawingCanvas.ReleaseMouseCapture();
        }
    }

    private void ShapeClicked(object sender, MouseButtonEventArgs e)
    {
        if (Mode == AddDrawingMode.Erase)
        {
            // In Erase mode, clicking a shape removes its annotation at once and stops the event.
            if (sender is FrameworkElement frameworkElement && frameworkElement.DataContext is MapAnnotationViewModel mapAnnotationViewModel && base.DataContext is MapCanvasViewModel mapCanvasViewModel)
            {
                mapCanvasViewModel.RemoveAnnotation(mapAnnotationViewModel);
                e.Handled = true;
                return;
            }
        }

        // Outside Erase mode, or when the erase lookup fails, the first click on an unfocused
        // shape focuses it, which raises AnnotationGotFocus_Handler.
        if (sender is FrameworkElement { IsFocused: false } frameworkElement2)
        {
            frameworkElement2.Focus();
            e.Handled = true;
        }
    }

    private void MainGridLeftMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Focusing the grid takes focus away from any focused annotation.
        if (sender is FrameworkElement element && !element.IsFocused)
        {
            element.Focus();
        }
    }

    public void Receive(FocusAnnotationMessage message)
    {
        // The lookup is deferred through the dispatcher, so it runs after the message has been
        // handled rather than inside the send.
        Dispatcher.BeginInvoke(() => {
            if (!message.Focus)
            {
                MainGrid.Focus();
                return;
            }

            // Finds the item container bound to the annotation and focuses its first visual child;
            // containers that do not exist or have no children are skipped, and nothing happens if
            // none match.
            var index = Enumerable.Range(0, drawingCanvas.Items.Count);
            var r = index.Select(i => drawingCanvas.ItemContainerGenerator.ContainerFromIndex(i)).OfType<FrameworkElement>();
            var q = r.Where(c => c.DataContext == message.Annotation);
            var t = q.Select((FrameworkElement c) => {
                if (VisualTreeHelper.GetChildrenCount(c) <= 0)
                {
                    return null;
                }

                return VisualTreeHelper.GetChild(c, 0);
            }).OfType<UIElement>().FirstOrDefault();
            if (t == null)
            {
                return;
            }

            t.Focus();
        });
    }

    /// <summary>
    /// Hides every annotation that is both animated and visible, and returns those same objects so
    /// the caller can make them visible again; with no view model or no collection it returns an
    /// empty list.
    /// </summary>
    public IList<DynamicAnnotation> HideAnimatedDynamicAnnotations()
    {
        if (base.DataContext is not MapCanvasViewModel mapCanvasViewModel || mapCanvasViewModel.Annotations == null)
        {
            return [];
        }

        var list = new List<DynamicAnnotation>();
        foreach (var item in mapCanvasViewModel.Annotations.OfType<DynamicAnnotation>().Where(delegate(DynamicAnnotation x)
        {
            if (x.IsAnimated)
            {
                return x.IsVisible;
            }

            return false;
        }))
        {
            item.IsVisible = false;
            list.Add(item);
        }

        return list;
    }

    public bool HasAnnotations
    {
        get
        {
            // False when there is no view model or its Annotations collection is null.
            if (base.DataContext is MapCanvasViewModel mapCanvasViewModel && mapCanvasViewModel.Annotations != null)
            {
                return mapCanvasViewModel.Annotations.Any();
            }

            return false;
        }
    }

    private void AnnotationGotFocus_Handler(object sender, RoutedEventArgs e)
    {
        // Sender is content presenter, items control
        if (sender is FrameworkElement {DataContext: MapAnnotationViewModel annotationViewModel})
        {
            // Broadcasts the newly focused annotation to other messenger recipients.
            Locator.GetRequiredService<IMessenger>().Send(new FocusedAnnotationChangedMessage(annotationViewModel));
        }
    }
}
