using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using INPUT.Views.Interrogate.Presenter;
using MahApps.Metro.Controls;
using Microsoft.Xaml.Behaviors;
using Xceed.Wpf.Toolkit.Zoombox;
using Brush = System.Windows.Media.Brush;

namespace INPUT.Views.Ffplay;

/// <summary>
///     Assign this behavior to a <see cref="Zoombox" /> to mirror another
///     <see cref="Source" />. Changes to the source's view will be mirrored
///     (source must also be a Zoombox).
/// </summary>
public class MirrorZoomboxBehavior : Behavior<Zoombox>
{
    /// <summary>
    /// Source is typed as UIElement so any element can be mirrored, but panning and zooming only
    /// follow along when it is a Zoombox.
    /// </summary>
    public static readonly DependencyProperty SourceProperty =
        DependencyProperty.Register(nameof(Source), typeof(UIElement), typeof(MirrorZoomboxBehavior),
            new PropertyMetadata(null, OnSourceChanged));

    private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var behavior = d as MirrorZoomboxBehavior;
        if (behavior != null && e.OldValue is Zoombox oldZoombox)
            oldZoombox.CurrentViewChanged -= behavior.SourceViewChanged;
        behavior?.MirrorContent();
    }

    public UIElement? Source
    {
        get => (UIElement?)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    private void SourceViewChanged(object? sender,
        ZoomboxViewChangedEventArgs e)
    {
        // assume at this point the behavior is attached and the associated
        // object is our zoombox and the source is our other zoombox
        if (AssociatedObject is not { } zoombox)
            return;

        if (Source is not Zoombox sourceZoombox)
            return;

        // Callers that have no event args fall back to the source's current view.
        var view = e?.NewValue ?? sourceZoombox.CurrentView;

        // Only absolute views carry a position and scale that can be turned into a rectangle;
        // other kinds are passed through unchanged.
        if (view.ViewKind != ZoomboxViewKind.Absolute)
        {
            zoombox.ZoomTo(view);
            return;
        }

        // when we pan, we change the transition speed to zero, which means
        // the current animation ends so that the view matches the mouse
        zoombox.IsAnimated = !sourceZoombox.IsMouseCaptureWithin;

        // Position is the content offset in screen pixels, so dividing by scale gives content
        // coordinates. With Position (-200, -100) and Scale 2, the top-left is (100, 50) and an
        // 800x600 source shows a 400x300 area.
        var x = -(view.Position.X / view.Scale);
        var y = -(view.Position.Y / view.Scale);
        var width = sourceZoombox.RenderSize.Width / view.Scale;
        var height = sourceZoombox.RenderSize.Height / view.Scale;

        var rect = new Rect(x, y, width, height);

        static bool IsSignificantChange(Rect left, Rect right)
        {
            var leftAndRight = new[]
            {
                (left.Left, right.Left),
                (left.Right, right.Right),
                (left.Top, right.Top),
                (left.Bottom, right.Bottom)
            };

            return leftAndRight.Any(pair => Math.Abs(pair.Item1 - pair.Item2) >= 0.5);
        }

        // inflate to fit the zoombox
        rect.Inflate((zoombox.RenderSize.Width / view.Scale - width) / 2,
            (zoombox.RenderSize.Height / view.Scale - height) / 2);

        // Half-pixel moves are ignored, so tiny rounding differences do not restart the mirror's
        // animation.
        if (!IsSignificantChange(rect, zoombox.Viewport))
            return;

        zoombox.ZoomTo(rect);
        // Animation is switched back on after the jump so later non-pan changes transition
        // smoothly.
        zoombox.IsAnimated = true;
    }

    private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
    {
        var zoombox = (Zoombox)sender;
        zoombox.Loaded -= OnAssociatedObjectLoaded;

        // The first sync jumps straight to the source view instead of animating from the default
        // view.
        zoombox.IsAnimated = false;
        // Passing null args makes the handler read CurrentView from the source.
        SourceViewChanged(Source, null!);
        zoombox.IsAnimated = true;
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        MirrorContent();
    }

    private void MirrorContent()
    {
        if (Source == null || AssociatedObject == null)
            return;

        // prefer to mirror a zoombox
        Visual? visual = null;
        // The source's view events are subscribed only when it is a Zoombox whose content is a
        // Viewbox with a child. That child is painted directly, so the mirror shows content
        // without the source's zoom transform.
        if (Source is Zoombox zoombox)
            if (zoombox.Content is Viewbox { Child: { } v })
            {
                zoombox.CurrentViewChanged += SourceViewChanged;
                visual = v;
            }

        visual ??= Source; // only supports granular zoom when source is zoombox

        if (visual == null)
            return;

        // The VisualBrush repaints the live visual, and the bindings keep the grid the same size
        // as the visual so the content coordinates line up with the source viewport.
        var grid = new Grid
        {
            Background = new VisualBrush(visual)
            {
                Stretch = Stretch.Uniform
            }
        };

        grid.SetBinding(FrameworkElement.HeightProperty,
            new Binding
            {
                Path = new PropertyPath(FrameworkElement.ActualHeightProperty),
                Source = visual
            });

        grid.SetBinding(FrameworkElement.WidthProperty,
            new Binding
            {
                Path = new PropertyPath(FrameworkElement.ActualWidthProperty),
                Source = visual
            });

        // if the source holds an annotation canvas, add a mirror annotation canvas
        // so that the shapes appear even if greatly zoomed out
        var sourceCanvas = TreeHelper.FindChild<FrameAnnotationCanvas>(visual, null);
        if (sourceCanvas != null)
        {
            grid.Children.Add(new MirrorAnnotationCanvas
            {
                Source = sourceCanvas
            });
        }

        AssociatedObject.Content = grid;
        AssociatedObject.KeepContentInBounds = true;
        // A non-Zoombox source has no view to follow, so the mirror just shows all of the content
        // once.
        if (Source is not Zoombox)
        {
            AssociatedObject.CenterContent();
            AssociatedObject.FitToBounds();
        }

        // ZoomTo needs a laid-out control, so the first sync waits for Loaded if it has not
        // happened yet.
        if (AssociatedObject.IsLoaded)
        {
            OnAssociatedObjectLoaded(AssociatedObject, new RoutedEventArgs());
        }
        else
        {
            AssociatedObject.Loaded += OnAssociatedObjectLoaded;
        }
    }

    protected override void OnDetaching()
    {
        // The mirror is hidden because it stops following the source once detached.
        AssociatedObject.Visibility = Visibility.Hidden;

        if (Source is Zoombox zoombox)
            // we could remove by adding a weak event manager, but the source
            // could potentially theoretically be unloaded before this control
            // which would require us to test value for null
            zoombox.CurrentViewChanged -= SourceViewChanged;

        base.OnDetaching();
    }

    private class MirrorAnnotationCanvas : FrameAnnotationCanvas
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(FrameAnnotationCanvas),
                typeof(MirrorAnnotationCanvas),
                new PropertyMetadata(null, (o, e) =>
                {
                    var newValue = (FrameAnnotationCanvas)e.NewValue;
                    var target = (FrameAnnotationCanvas)o;
                    // The mirror takes its foreground and mode from the source, so drawing on it
                    // behaves the same as drawing on the source.
                    BindToSource(newValue, target, ForegroundProperty);
                    BindToSource(newValue, target, ModeProperty);
                }));

        public new FrameAnnotationCanvas Source
        {
            get => (FrameAnnotationCanvas)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Shapes drawn on the mirror are forwarded to the source canvas, so they appear in both
        /// views.
        /// </summary>
        public override void AddShape(System.Windows.Shapes.Shape shape)
        {
            if (Source is not { } source)
                return;

            source.AddShape(shape);
        }

        internal static void BindToSource(FrameAnnotationCanvas source, FrameAnnotationCanvas target, DependencyProperty property)
        {
            target.SetBinding(property, new Binding
            {
                Path = new PropertyPath(property),
                Source = source
            });
        }
    }
}
