/*
 * A ListView that places each item on horizontal tracks according to the part of a video it
 * covers. RangeConverter and RangeMarginConverter, registered in the control's resources, turn a
 * node into a start/end fraction and then into a margin scaled by a width. BestPositionGrid, the
 * items panel, puts each child on the first row where no earlier child overlaps it horizontally,
 * adding and trimming rows as needed. MeasureOverride then keeps one background Rectangle per grid
 * row in the template's PART_RowBackgrounds panel.
 */
using INPUT.Converters;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.ViewModels.Nodes;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace INPUT.Views.Interrogate;

[TemplatePart(Name = "PART_RowBackgrounds", Type = typeof(Panel))]
public partial class TimelineTracks : ListView
{
    public static readonly DependencyProperty CurrentFileProperty =
        DependencyProperty.Register(nameof(CurrentFile), typeof(VideoFileInfo), typeof(TimelineTracks), new PropertyMetadata(null));

    public static readonly DependencyProperty CurrentNodeProperty =
        DependencyProperty.Register(nameof(CurrentNode), typeof(BaseInputNode), typeof(TimelineTracks), new PropertyMetadata(null));

    /// <summary>
    /// The start and end (fractions of the timeline) an item covers, set on each item container.
    /// </summary>
    public static readonly DependencyProperty ItemRangeProperty =
        DependencyProperty.RegisterAttached("ItemRange", typeof(object), typeof(TimelineTracks), new PropertyMetadata(null));

    public VideoFileInfo? CurrentFile
    {
        get => GetValue(CurrentFileProperty) as VideoFileInfo;
        set => SetValue(CurrentFileProperty, value);
    }

    public BaseInputNode? CurrentNode
    {
        get => GetValue(CurrentNodeProperty) as BaseInputNode;
        set => SetValue(CurrentNodeProperty, value);
    }

    public static object? GetItemRange(DependencyObject o)
    {
        ArgumentNullException.ThrowIfNull(o);
        return o.GetValue(ItemRangeProperty);
    }

    public static void SetItemRange(DependencyObject o, object? value)
    {
        ArgumentNullException.ThrowIfNull(o);
        o.SetValue(ItemRangeProperty, value);
    }

    public TimelineTracks()
    {
        // These are added before InitializeComponent so that markup looking them up by these keys
        // finds them while it loads.
        Resources[nameof(RangeConverter)] = new RangeConverter();
        Resources[nameof(RangeMarginConverter)] = new RangeMarginConverter();

        InitializeComponent();

        // This is set after InitializeComponent, so it replaces any items panel given in markup.
        ItemsPanel = new() { VisualTree = new(typeof(BestPositionGrid)) };
    }

    /// <summary>
    /// This stays null when the template has no PART_RowBackgrounds panel, and then the background
    /// rows are not kept in sync.
    /// </summary>
    Panel? _BackgroundsPanel;
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        _BackgroundsPanel = GetTemplateChild("PART_RowBackgrounds") as Panel;
    }

    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        // A press with either Shift key held is marked handled in the preview stage, so later
        // handlers that ignore handled events don't react to it.
        if (e is { Handled: false } && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
            e.Handled = true;

        base.OnPreviewMouseDown(e);
    }

    protected override Size MeasureOverride(Size constraint)
    {
        var result = base.MeasureOverride(constraint);

        if (_BackgroundsPanel is not null)
        {
            // The panel is rebuilt only when the counts differ. Rows are added during arrange, so
            // the backgrounds catch up on a following measure.
            if (this.FindChild<BestPositionGrid>() is { } grid && _BackgroundsPanel.Children.Count != grid.RowDefinitions.Count)
            {
                _BackgroundsPanel.Children.Clear();
                grid.RowDefinitions.ForEach(a => _BackgroundsPanel.Children.Add(new Rectangle()));
            }
        }

        return result;
    }

    private void SubclipLabel_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (e.Source is Border border && border.Child is FrameworkElement fe)
        {
            var padding = border.Padding.CollapseThickness();
            // For example, ActualWidth 50 with 6 of horizontal padding gives Ceiling(50 - 6 + 1) =
            // 45, so a child 45 or wider hides the border. Hidden still keeps its layout space.
            var width = Math.Ceiling(border.ActualWidth - padding.Width + 1);

            border.Visibility = fe.ActualWidth >= width ? Visibility.Hidden : Visibility.Visible;
        }
    }

    /// <summary>
    /// When start equals end, the range marks a single point, as for a marker.
    /// </summary>
    record struct Range(double Start, double End)
    {
        public Range(double position) : this(position, position) 
        {
        }
    }

    class BestPositionGrid : Grid
    {
        public BestPositionGrid()
        {
            // The grid starts with one row so that the first child always has row 0.
            RowDefinitions.Add(new());
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // Rows are assigned after the base arrange, using the offsets it just produced, so the
            // new rows take effect in a later layout pass.
            var result = base.ArrangeOverride(arrangeSize);

            if (Children.Count is 0)
                return result;

            var item = Children[0];
            SetRow(item, 0);

            for (int current = 1; current < Children.Count; current++)
            {
                var element = Children[current];
                // A row with no earlier children yields an empty group from the lookup, so it
                // counts as free.
                var takeRows = Children.Cast<UIElement>().Take(current).ToLookup(a => GetRow(a));
                int? firstAvailableRowIndex = null;

                for (int i = 0; i < RowDefinitions.Count; i++)
                {
                    // For example, A at x 0–100 sits on row 0, B at 50–150 overlaps A and goes to
                    // row 1, and C at 120–200 clears A and goes back to row 0.
                    if (takeRows[i].Any(x => Rects(x, element)) is false)
                    {
                        firstAvailableRowIndex = i;
                        break;
                    }
                }

                if (firstAvailableRowIndex is null)
                {
                    RowDefinitions.Add(new());
                    firstAvailableRowIndex = RowDefinitions.Count - 1;
                }

                SetRow(element, firstAvailableRowIndex.Value);
            }

            // Rows above the highest one in use are removed so that the track count shrinks when
            // items stop overlapping.
            var lastUsedRowIndex = Children.Cast<UIElement>().Max(GetRow);
            for (int i = RowDefinitions.Count - 1; i > lastUsedRowIndex; i--)
            {
                RowDefinitions.RemoveAt(i);
            }

            return arrangeSize;
        }

        static bool Rects(UIElement left, UIElement right)
        {
            var offset1 = VisualTreeHelper.GetOffset(left);
            // Y is set to 0 so that only the horizontal extents are compared. Rect.IntersectsWith
            // counts edges that only touch as overlapping.
            var rect1 = new Rect(new(offset1.X, 0), left.RenderSize);

            var offset2 = VisualTreeHelper.GetOffset(right);
            var rect2 = new Rect(new(offset2.X, 0), right.RenderSize);

            return rect1.IntersectsWith(rect2);
        }
    }

    class RangeConverter : MarkupMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The expected values are the node, a duration as a double, and the video file.
            if (values?.Length is 3 && values[2] is VideoFileInfo inputFile)
            {
                object? range = values[0] switch
                {
                    SubclipInputNode { Subclip: { } subclip } => GetRange(subclip),
                    MarkerInputNode node => Offset(inputFile, node.SourceFrame, values[1] as double?) is { } result ? new Range(result) : null,
                    _ => null
                };

                // UnsetValue is returned when no range can be built, which makes the binding use
                // its fallback.
                return range ?? DependencyProperty.UnsetValue;

                Range? GetRange(Subclip subclip)
                {
                    var start = Offset(inputFile, subclip.StartingFrame, values[1] as double?);
                    var end = Offset(inputFile, subclip.EndingFrame, values[1] as double?);

                    if (start is { } s && end is { } e)
                        return new Range(s, e);

                    return null;
                }
            }

            return DependencyProperty.UnsetValue;
        }

        private static double? Offset(VideoFileInfo inputFile, INPUT.Lib.Models.Framing.Frame frame, double? duration)
        {
            // In Time mode the percentage position divided by 100 is the fraction. If that
            // position is null, or the mode is anything else, the adjusted time divided by the
            // duration is used: 30 over 120 gives 0.25.
            var seekMode = inputFile.Metadata.SeekMode;
            return seekMode switch
            {
                SeekMode.Time when PercentageFramePositionConverter.GetPercentagePosition(frame, inputFile) is { } a => a / 100,
                _ => frame.AdjustedTimePosition is { } position && duration is { } d ? position / d : null
            };
        }
    }

    class RangeMarginConverter : MarkupMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values?.Length is 2 && values[0] is Range range && values[1] is double duration)
            {
                var (start, end) = range;

                // For a point only the left margin is set. For a range, start 0.25, end 0.75 and
                // width 400 give Thickness(100, 0, 100, 1).
                Thickness result = start == end
                    ? new(start * duration, 0, 0, 1)
                    : new(start * duration, 0, (1 - end) * duration, 1);

                return result;
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
