/*
 * Lets the user mark points on the adorned element while Ctrl is held. The constructor hooks key,
 * click and move events on the element returned by FindVisualTreeRoot, and enter/leave events on
 * the element itself. Pressing Ctrl over the element, or entering it with Ctrl already down, sets
 * _DoRender, shows a cross cursor and triggers a redraw; releasing Ctrl or leaving the element
 * turns this off again. While it is on, OnRender draws a label with the pointer position converted
 * through Offset and Scale. Left clicks add that converted point to Points, and right clicks
 * remove the matching points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Controls;

namespace INPUT.Adorners
{
    /// <summary>
    /// An adorner which can be added to an UIElement. Calls event handlers in which the user can
    /// add or remove points while pressing the correct keys/mousebuttons.
    /// </summary>
    partial class MarkPointAdorner : Adorner
    {
        /// <summary>
        /// Foreground brush for the position label text drawn in OnRender.
        /// </summary>
        public static readonly DependencyProperty TextBrushProperty = DependencyProperty.Register(nameof(TextBrush), typeof(Brush), typeof(MarkPointAdorner),
            new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        public Brush TextBrush
        {
            get { return (Brush)this.GetValue(TextBrushProperty); }
            set { this.SetValue(TextBrushProperty, value); }
        }

        /// <summary>
        /// Fill of the label rectangle; the default is white at alpha 150, so content under the
        /// label stays partly visible.
        /// </summary>
        public static readonly DependencyProperty TextBackgroundProperty = DependencyProperty.Register(nameof(TextBackground), typeof(Brush), typeof(MarkPointAdorner),
            new PropertyMetadata(new SolidColorBrush(Color.FromArgb(150, 255, 255, 255))));

        public Brush TextBackground
        {
            get { return (Brush)this.GetValue(TextBackgroundProperty); }
            set { this.SetValue(TextBackgroundProperty, value); }
        }

        /// <summary>
        /// Brush for the 1-unit pen that outlines the label rectangle.
        /// </summary>
        public static readonly DependencyProperty TextBorderProperty = DependencyProperty.Register(nameof(TextBorder), typeof(Brush), typeof(MarkPointAdorner),
            new PropertyMetadata(new SolidColorBrush(Color.FromArgb(150, 0, 0, 0))));

        public Brush TextBorder
        {
            get { return (Brush)this.GetValue(TextBorderProperty); }
            set { this.SetValue(TextBorderProperty, value); }
        }

        /// <summary>
        /// Replaces an infinite, NaN or near-zero scale (absolute value below 1e-9) with 1.0, so
        /// the division in GetJustifiedPosition never divides by such a scale; for example, 0
        /// becomes 1.0. Negative scales pass through unchanged.
        /// </summary>
        private static object? CoerceScale(DependencyObject dependencyObject, object? baseValue)
        {
            double value = (double)baseValue!;

            if (double.IsInfinity(value) || double.IsNaN(value) || (Math.Abs(value) < 1e-9))
            {
                value = 1.0;
            }

            return value;
        }

        /// <summary>
        /// Redraws so the label shows coordinates in the new scale at once.
        /// </summary>
        private static void OnScaleChanged(DependencyObject @do, DependencyPropertyChangedEventArgs e)
        {
            MarkPointAdorner balloonChartAdorner = (MarkPointAdorner)@do;
            balloonChartAdorner.InvalidateVisual();
        }

        /// <summary>
        /// GetJustifiedPosition subtracts Offset from element coordinates and then divides the
        /// result by this Scale.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(nameof(Scale), typeof(double), typeof(MarkPointAdorner),
                                                        new PropertyMetadata(defaultValue: 1.0, OnScaleChanged, CoerceScale));

        public double Scale
        {
            get => (double)this.GetValue(ScaleProperty);
            set => this.SetValue(ScaleProperty, value);
        }

        /// <summary>
        /// Element-coordinate position that maps to (0, 0) in the converted coordinates.
        /// </summary>
        public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register(nameof(Offset), typeof(Point), typeof(MarkPointAdorner),
            new PropertyMetadata(defaultValue: new Point(0, 0)));

        public Point Offset
        {
            get => (Point)this.GetValue(OffsetProperty);
            set => this.SetValue(OffsetProperty, value);
        }

        /// <summary>
        /// List that clicks add to and remove from; its default is null, so a mutable list must be
        /// assigned before the user clicks in marking mode.
        /// </summary>
        public static readonly DependencyProperty PointsProperty = DependencyProperty.Register(nameof(Points), typeof(IList<Point>), typeof(MarkPointAdorner),
                                                        new PropertyMetadata(defaultValue: null));

        public IList<Point> Points
        {
            get => (IList<Point>)this.GetValue(PointsProperty);
            set => this.SetValue(PointsProperty, value);
        }

        /// <summary>
        /// When true, converted coordinates are cast to int, which drops the fraction toward zero,
        /// so -3.5 becomes -3.
        /// </summary>
        public static readonly DependencyProperty TruncateValuesProperty = DependencyProperty.Register(nameof(TruncateValues), typeof(bool), typeof(MarkPointAdorner),
                                                        new PropertyMetadata(defaultValue: true));

        public bool TruncateValues
        {
            get => (bool)this.GetValue(TruncateValuesProperty);
            set => this.SetValue(TruncateValuesProperty, value);
        }

        /// <summary>
        /// When true, a left click skips a point that ArePointsEqual finds already in Points.
        /// </summary>
        public static readonly DependencyProperty EnsureDistinctPointsProperty = DependencyProperty.Register(nameof(EnsureDistinctPoints), typeof(bool), typeof(MarkPointAdorner),
                                                        new PropertyMetadata(defaultValue: true));

        public bool EnsureDistinctPoints
        {
            get => (bool)this.GetValue(EnsureDistinctPointsProperty);
            set => this.SetValue(EnsureDistinctPointsProperty, value);
        }

        /// <summary>
        /// True while marking mode is on; gates the label drawing, the redraws on mouse move and
        /// the click handling.
        /// </summary>
        private bool _DoRender;

        /// <summary>
        /// Initializes a new instance of the MarkPointAdorner class.
        /// </summary>
        /// <param name="adornedElement">The element being adorned.</param>
        public MarkPointAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // If the root is not a UIElement, no key, click or move handlers are attached, so no
            // points can be added or removed.
            var root = adornedElement.FindVisualTreeRoot() as UIElement;
            if (root != null)
            {
                root.PreviewKeyDown += OnPreviewKeyDown;
                root.PreviewKeyUp += OnPreviewKeyUp;
                root.PreviewMouseDown += OnPreviewMouseDown;
                root.MouseMove += OnPreviewMouseMove;
            }

            adornedElement.MouseLeave += OnMouseLeave;
            adornedElement.MouseEnter += OnMouseEnter;
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Handles Ctrl being pressed before the pointer reached the element, since
            // OnPreviewKeyDown only starts marking when the mouse is already over it; the keyboard
            // state is therefore read directly.
            if (AdornedElement.IsMouseOver &&
                (  Keyboard.IsKeyDown(Key.LeftCtrl)
                || Keyboard.IsKeyDown(Key.RightCtrl)
                ) && IsEnabled)
            {
                Mouse.OverrideCursor = Cursors.Cross;
                _DoRender = true;
                InvalidateVisual();
            }
        }


        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the element ends marking the same way releasing Ctrl does.
            if (_DoRender)
            {
                Mouse.OverrideCursor = null;
                _DoRender = false;
                InvalidateVisual();
            }
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Each move redraws, so the label follows the pointer.
            if (_DoRender && AdornedElement.IsMouseOver)
            {
                InvalidateVisual();
            }
        }


        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_DoRender && AdornedElement.IsMouseOver && IsEnabled)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // The click position is converted the same way as the label text, so the
                    // stored point matches what the label showed.
                    var point = GetJustifiedPosition(e.GetPosition(this.AdornedElement));

                    if (!EnsureDistinctPoints || this.Points.All(x => !ArePointsEqual(point, x)))
                    {
                        this.Points.Add(point);
                    }
                }
                else if (e.RightButton == MouseButtonState.Pressed)
                {
                    // Removes every entry equal to the converted position; walking from the last
                    // index down keeps the indexes still to visit valid after RemoveAt. For
                    // example, with [(1,1),(2,2),(1,1)] and a click at (1,1), index 2 is removed,
                    // index 1 is kept and index 0 is removed, which leaves [(2,2)].
                    var position = GetJustifiedPosition(e.GetPosition(this.AdornedElement));
                    var i = this.Points.Count - 1;
                    while(i >= 0) {
                        if(ArePointsEqual(position, this.Points[i]))
                        {
                            this.Points.RemoveAt(i);
                        }
                        i = i - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Example: position (105.7, 48) with Offset (5, 8) and Scale 2 gives (50.35, 20), which
        /// truncation turns into (50, 20).
        /// </summary>
        private Point GetJustifiedPosition(Point position)
        {
            double x = (position.X - this.Offset.X) / this.Scale;
            double y = (position.Y - this.Offset.Y) / this.Scale;

            if (TruncateValues)
            {
                x = (int)x;
                y = (int)y;
            }

            return new Point(x, y);
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            // Marking the key handled keeps this Ctrl press from reaching other elements once
            // marking starts.
            if (AdornedElement.IsMouseOver && IsCtrl(keyEventArgs.Key) && IsEnabled)
            {
                _DoRender = true;
                Mouse.OverrideCursor = Cursors.Cross;
                InvalidateVisual();
                keyEventArgs.Handled = true;
                return;
            }
        }

        private void OnPreviewKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            // The pointer position is not checked, so releasing Ctrl anywhere under the root ends
            // marking; the key is only marked handled when marking was on.
            if (_DoRender && IsCtrl(keyEventArgs.Key))
            {
                Mouse.OverrideCursor = null;
                InvalidateVisual();
                this._DoRender = false;
                keyEventArgs.Handled = true;
            }
        }

        internal static bool ArePointsEqual(Point point1, Point point2)
        {
            // Uses a tolerance of 1e-9 on each axis; with TruncateValues on, coordinates are whole
            // numbers, so this acts as exact equality.
            return Math.Abs(point1.X - point2.X) < 1e-9 && Math.Abs(point1.Y - point2.Y) < 1e-9;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (this._DoRender && AdornedElement.IsMouseOver && IsEnabled)
            {
                // draw a mouse pointer location label

                var position = Mouse.GetPosition(this.AdornedElement);
                // The label shows the converted point, not the raw element position.
                var point = GetJustifiedPosition(position);

                // Builds "X x Y" with each coordinate formatted as "0", which rounds to a whole
                // number; for example, (50.35, 20) becomes "50 x 20".
                var text = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(4, 2); // initial string size.. grows.
                text.AppendFormatted(point.X, $"0");
                text.AppendLiteral($" x ");
                text.AppendFormatted(point.Y, $"0");
                string s = text.ToStringAndClear();

                var control = this.AdornedElement as Control;
                // Uses the font of the element when it is a Control; otherwise it uses the system
                // message font at size 12.
                var typeface = (control?.FontFamily ?? SystemFonts.MessageFontFamily).GetTypefaces().First();
                var fontSize = control?.FontSize ?? 12.0;
                var formattedText = new FormattedText(s, System.Globalization.CultureInfo.CurrentUICulture, (this.AdornedElement as FrameworkElement)?.FlowDirection ?? FlowDirection.LeftToRight, typeface, fontSize, this.TextBrush, 1.0);

                // The label is placed 10 units right of and below the raw pointer position. The
                // rectangle is inflated by 3 on each side, and the text is inset by 3, so the text
                // starts exactly at textOrigin.
                var textOrigin = Point.Add(position, new Vector(10, 10));  // where is the text going to be?
                var textRect = new Rect(textOrigin, new Size(formattedText.Width, formattedText.Height)); // .. how much space does the text need?
                textRect.Inflate(3, 3);  // a bit of space to add a background
                drawingContext.DrawRoundedRectangle(this.TextBackground, new Pen(this.TextBorder, 1.0), textRect, 3, 3);  // draw the label background

                drawingContext.DrawText(formattedText, new Point(textRect.TopLeft.X + 3.0, textRect.TopLeft.Y + 3.0));
            }

            base.OnRender(drawingContext);
        }

        /// <summary>
        /// Either Ctrl key counts, both for starting and for ending marking.
        /// </summary>
        private static bool IsCtrl(Key key)
        {
            return key == Key.LeftCtrl || key == Key.RightCtrl;
        }
    }
}
