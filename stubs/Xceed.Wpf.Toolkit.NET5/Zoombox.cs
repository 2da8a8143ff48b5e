// Stand-in for the Extended.Wpf.Toolkit package's Zoombox (not served here): only the types and members the app uses.
// The Zoombox scales and offsets its content with a render transform; views change at once (no animation).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Zoombox")]

namespace Xceed.Wpf.Toolkit.Zoombox
{
    public enum ZoomboxViewKind
    {
        Empty,
        Center,
        Fill,
        Fit,
        Absolute,
        Region
    }

    public sealed class ZoomboxView
    {
        public static ZoomboxView Empty { get; } = new() { ViewKind = ZoomboxViewKind.Empty };
        public static ZoomboxView Fit { get; } = new() { ViewKind = ZoomboxViewKind.Fit };
        public static ZoomboxView Fill { get; } = new() { ViewKind = ZoomboxViewKind.Fill };
        public static ZoomboxView Center { get; } = new() { ViewKind = ZoomboxViewKind.Center };

        private ZoomboxView()
        {
        }

        public ZoomboxView(double scale, Point position)
        {
            ViewKind = ZoomboxViewKind.Absolute;
            Scale = scale;
            Position = position;
        }

        public ZoomboxView(double scale, double x, double y) : this(scale, new Point(x, y))
        {
        }

        public ZoomboxView(Rect region)
        {
            ViewKind = ZoomboxViewKind.Region;
            Region = region;
        }

        public ZoomboxViewKind ViewKind { get; private init; }
        public double Scale { get; private init; } = double.NaN;
        public Point Position { get; private init; } = new(double.NaN, double.NaN);
        public Rect Region { get; private init; } = Rect.Empty;
    }

    public class ZoomboxViewChangedEventArgs : RoutedEventArgs
    {
        public ZoomboxViewChangedEventArgs(ZoomboxView? oldView, ZoomboxView newView)
        {
            OldValue = oldView;
            NewValue = newView;
        }

        public ZoomboxView? OldValue { get; }
        public ZoomboxView NewValue { get; }
    }

    public delegate void ZoomboxViewChangedEventHandler(object sender, ZoomboxViewChangedEventArgs e);

    public class Zoombox : ContentControl
    {
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(
            nameof(Scale), typeof(double), typeof(Zoombox), new FrameworkPropertyMetadata(1d, (d, _) => ((Zoombox)d).ApplyTransform()));

        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            nameof(Position), typeof(Point), typeof(Zoombox), new FrameworkPropertyMetadata(new Point(), (d, _) => ((Zoombox)d).ApplyTransform()));

        /// <summary>
        /// IsAnimated is stored but never read, so views change at once. The toolkit's Zoombox
        /// animates view changes while this is true, which is its default.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty = DependencyProperty.Register(
            nameof(IsAnimated), typeof(bool), typeof(Zoombox), new PropertyMetadata(true));

        public static readonly DependencyProperty CurrentViewProperty = DependencyProperty.Register(
            nameof(CurrentView), typeof(ZoomboxView), typeof(Zoombox), new PropertyMetadata(ZoomboxView.Empty));

        /// <summary>
        /// KeepContentInBounds is stored but never read. In the toolkit's Zoombox, setting it keeps
        /// the content from being moved out of its bounds.
        /// </summary>
        public static readonly DependencyProperty KeepContentInBoundsProperty = DependencyProperty.Register(
            nameof(KeepContentInBounds), typeof(bool), typeof(Zoombox), new PropertyMetadata(false));

        public static readonly RoutedEvent CurrentViewChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(CurrentViewChanged), RoutingStrategy.Bubble, typeof(ZoomboxViewChangedEventHandler), typeof(Zoombox));

        public static readonly RoutedEvent AnimationCompletedEvent = EventManager.RegisterRoutedEvent(
            nameof(AnimationCompleted), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Zoombox));

        private readonly ScaleTransform _ScaleTransform = new();
        private readonly TranslateTransform _TranslateTransform = new();

        public Zoombox()
        {
            ClipToBounds = true;
        }

        public double Scale
        {
            get => (double)GetValue(ScaleProperty);
            set => SetValue(ScaleProperty, value);
        }

        public Point Position
        {
            get => (Point)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public bool IsAnimated
        {
            get => (bool)GetValue(IsAnimatedProperty);
            set => SetValue(IsAnimatedProperty, value);
        }

        public bool KeepContentInBounds
        {
            get => (bool)GetValue(KeepContentInBoundsProperty);
            set => SetValue(KeepContentInBoundsProperty, value);
        }

        /// <summary>The view shown by GoHome: the content fitted to the bounds.</summary>
        public ZoomboxView HomeView { get; set; } = ZoomboxView.Fit;

        public ZoomboxView CurrentView
        {
            get => (ZoomboxView)GetValue(CurrentViewProperty);
            private set => SetValue(CurrentViewProperty, value);
        }

        /// <summary>The visible part of the content, in content coordinates.</summary>
        public Rect Viewport => Scale <= 0 ? Rect.Empty : new Rect(-Position.X / Scale, -Position.Y / Scale, RenderSize.Width / Scale, RenderSize.Height / Scale);

        public event ZoomboxViewChangedEventHandler CurrentViewChanged
        {
            add => AddHandler(CurrentViewChangedEvent, value);
            remove => RemoveHandler(CurrentViewChangedEvent, value);
        }

        public event RoutedEventHandler AnimationCompleted
        {
            add => AddHandler(AnimationCompletedEvent, value);
            remove => RemoveHandler(AnimationCompletedEvent, value);
        }

        public void GoHome() => ZoomTo(HomeView);

        public void FitToBounds() => ZoomTo(ZoomboxView.Fit);

        public void FillToBounds() => ZoomTo(ZoomboxView.Fill);

        public void CenterContent() => ZoomTo(ZoomboxView.Center);

        public void ZoomTo(double scale) => ZoomTo(new ZoomboxView(scale, Position));

        public void ZoomTo(Rect region) => ZoomTo(new ZoomboxView(region));

        public void ZoomTo(ZoomboxView view)
        {
            var content = Content is UIElement ui ? new Rect(ui.RenderSize) : Rect.Empty;
            switch (view.ViewKind)
            {
                case ZoomboxViewKind.Absolute:
                    Scale = view.Scale;
                    Position = view.Position;
                    break;
                case ZoomboxViewKind.Region:
                    Show(view.Region, fill: false);
                    break;
                case ZoomboxViewKind.Fit:
                    Show(content, fill: false);
                    break;
                case ZoomboxViewKind.Fill:
                    Show(content, fill: true);
                    break;
                case ZoomboxViewKind.Center:
                    Position = new Point((RenderSize.Width - content.Width * Scale) / 2, (RenderSize.Height - content.Height * Scale) / 2);
                    break;
            }

            var old = CurrentView;
            CurrentView = view;
            RaiseEvent(new ZoomboxViewChangedEventArgs(old, view) { RoutedEvent = CurrentViewChangedEvent });
            // Raised at once after every ZoomTo, even with IsAnimated true. The toolkit raises it
            // only when a view animation finishes.
            RaiseEvent(new RoutedEventArgs(AnimationCompletedEvent));
        }

        private void Show(Rect region, bool fill)
        {
            if (region.IsEmpty || region.Width <= 0 || region.Height <= 0 || RenderSize.Width <= 0 || RenderSize.Height <= 0)
            {
                return;
            }

            var sx = RenderSize.Width / region.Width;
            var sy = RenderSize.Height / region.Height;
            var scale = fill ? Math.Max(sx, sy) : Math.Min(sx, sy);
            Scale = scale;
            Position = new Point(
                (RenderSize.Width - region.Width * scale) / 2 - region.X * scale,
                (RenderSize.Height - region.Height * scale) / 2 - region.Y * scale);
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (oldContent is UIElement oldElement) oldElement.RenderTransform = Transform.Identity;
            if (newContent is UIElement element)
            {
                element.RenderTransform = new TransformGroup { Children = { _ScaleTransform, _TranslateTransform } };
            }
        }

        private void ApplyTransform()
        {
            _ScaleTransform.ScaleX = _ScaleTransform.ScaleY = Scale;
            _TranslateTransform.X = Position.X;
            _TranslateTransform.Y = Position.Y;
        }
    }
}
