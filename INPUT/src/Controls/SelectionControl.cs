/*
 * Lets the user pick a rectangular region over the content by moving it or resizing it with edge
 * and corner thumbs, and dims everything outside it. Region is a Rect in the control's
 * coordinates, and OnRegionChanged turns it into star sizes on a three-by-three template grid
 * whose middle cell matches the region. Moving the drag area writes Region directly. Edge drags
 * instead resize the layout live and only write Region back when they complete, reading the
 * border's rendered position. Until OnApplyTemplate has found the root grid, region changes have
 * no effect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using INPUT.Adorners;

namespace INPUT.Controls;

/// <summary>
/// A resizable and movable region selection control
/// </summary>
[TemplatePart(Name = "Root", Type = typeof(Grid))]
[TemplatePart(Name = "SelectionBorder", Type = typeof(FrameworkElement))]
[TemplatePart(Name = "LeftSplitter", Type = typeof(Thumb))]
[TemplatePart(Name = "TopSplitter", Type = typeof(Thumb))]
[TemplatePart(Name = "RightSplitter", Type = typeof(Thumb))]
[TemplatePart(Name = "BottomSplitter", Type = typeof(Thumb))]
[TemplatePart(Name = "TopRightThumb", Type = typeof(Thumb))]
[TemplatePart(Name = "BottomLeftThumb", Type = typeof(Thumb))]
[TemplatePart(Name = "TopLeftThumb", Type = typeof(Thumb))]
[TemplatePart(Name = "BottomRightThumb", Type = typeof(Thumb))]
public class SelectionControl : ContentControl {
	private FrameworkElement? _SelectionBorder;
	private Grid? _RootGrid;
	private Thumb? _TopLeft;
	private Thumb? _BottomRight;
	/// <summary>
	/// This flag is set while Splitter_DragCompleted writes Region back, so the change callback
	/// does not recompute a grid that already has the dragged layout.
	/// </summary>
	private bool _IgnoreRegionChange;

	/// <summary>
	/// The property binds two-way by default, so a bound source receives the values written by
	/// drags. Every change calls OnRegionChanged with the current render size.
	/// </summary>
	public static readonly DependencyProperty RegionProperty = DependencyProperty.Register(
		nameof(Region),
		typeof(Rect),
		typeof(SelectionControl),
		new FrameworkPropertyMetadata(
			new Rect(),
			FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			(DependencyObject o, DependencyPropertyChangedEventArgs _) => ((SelectionControl)o).OnRegionChanged()));

	/// <summary>
	/// Points the default style key at this type so the theme style supplies the template and its
	/// named parts.
	/// </summary>
	static SelectionControl() {
		DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectionControl), new FrameworkPropertyMetadata(typeof(SelectionControl)));
	}

	public Rect Region {
		get => (Rect)GetValue(RegionProperty);
		set => SetValue(RegionProperty, value);
	}

	public SelectionControl() {
		SizeChanged += SelectionControl_SizeChanged;
	}

	/// <summary>
	/// On resize the grid is recomputed. The far column and row absorb the change because their
	/// stars are the render size minus the region's far edge.
	/// </summary>
	private void SelectionControl_SizeChanged(object sender, SizeChangedEventArgs e) {
		OnRegionChanged(e.NewSize);
	}

	public override void OnApplyTemplate() {
		base.OnApplyTemplate();

		_SelectionBorder = GetTemplateChild<FrameworkElement>("SelectionBorder");
		_RootGrid = GetTemplateChild<Grid>("Root");
		// DragArea moves the whole region. GetTemplateChild throws if a part is missing or has the
		// wrong type, so a template without these parts fails here.
		GetTemplateChild<Thumb>("DragArea").DragDelta += DragArea_DragDelta;
		var topSplitter = GetTemplateChild<Thumb>("TopSplitter");
		var leftSplitter = GetTemplateChild<Thumb>("LeftSplitter");
		var buttomSplitter = GetTemplateChild<Thumb>("BottomSplitter");
		var rightSplitter = GetTemplateChild<Thumb>("RightSplitter");

		var bottomLeftThumb = GetTemplateChild<Thumb>("BottomLeftThumb");
		var topRightThumb = GetTemplateChild<Thumb>("TopRightThumb");
		_TopLeft = GetTemplateChild<Thumb>("TopLeftThumb");
		_BottomRight = GetTemplateChild<Thumb>("BottomRightThumb");

		// Link corner thumbs with side thumbs
		_TopLeft.LinkTo(topSplitter, leftSplitter);
		bottomLeftThumb.LinkTo(leftSplitter, buttomSplitter);
		_BottomRight.LinkTo(rightSplitter, buttomSplitter);
		topRightThumb.LinkTo(rightSplitter, topSplitter);

		// Force redraw on move or resize
		var allThumbs = new Thumb?[] { topSplitter, leftSplitter, buttomSplitter, rightSplitter };
		// Only the four edge splitters are hooked here. Each drag delta repaints the dimmed area,
		// and the end of the drag stores the result in Region.
		for (var i = 0; i < allThumbs.Length; i++) {
			var thumb = allThumbs[i]!;
			thumb.DragDelta += (_, _) => InvalidateVisual();
			thumb.DragCompleted += Splitter_DragCompleted;
		}

		// Applies any Region that was set before the template existed.
		OnRegionChanged();
	}

	private void DragArea_DragDelta(object sender, DragDeltaEventArgs e) {
		if (_RootGrid is not FrameworkElement root)
			return;

		InvalidateVisual();
		// Example: with Region (10,10,50,40) and a 200x100 root, a drag of (180,0) offsets X to
		// 190, which is clamped to min(190, 200-50) = 150, so the region stops flush with the
		// right edge.
		var location = Region;
		location.Offset(e.HorizontalChange, e.VerticalChange);

		// Keep drag area within the boundaries
		location.X = Math.Max(0, Math.Min(location.X, root.ActualWidth - Region.Width));
		location.Y = Math.Max(0, Math.Min(location.Y, root.ActualHeight - Region.Height));

		// Update region
		Region = new Rect(location.Location, Region.Size);
	}

	protected override void OnRender(DrawingContext drawingContext) {
		var adorner = _SelectionBorder;

		// While the mouse is captured, as during a splitter drag, Region has not been updated yet,
		// so the hole is taken from the border's current layout.
		if (adorner is not null) {
			// Use adorner render size while the mouse is captured within the selector
			var region = IsMouseCaptureWithin
				? new Rect(adorner.TranslatePoint(new Point(0.0d, 0.0d), this), adorner.RenderSize)
				: Region;

			// The EvenOdd fill over the full render rect plus the region paints Background
			// everywhere except inside the region.
			drawingContext.DrawGeometry(Background, null,
				new GeometryGroup {
					FillRule = FillRule.EvenOdd,
					Children = {
						new RectangleGeometry(new Rect(new Point(0.0d, 0.0d), RenderSize)),
						new RectangleGeometry(region)
					}
				});
		}

		base.OnRender(drawingContext);
	}

	/// <summary>
	/// A previous size of zero marks the first layout pass.
	/// </summary>
	protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
		ArgumentNullException.ThrowIfNull(sizeInfo);
		base.OnRenderSizeChanged(sizeInfo);

		// Apply the region once the control gets its first size
		if (sizeInfo.PreviousSize == default)
			OnRegionChanged(sizeInfo.NewSize);
	}

	/// <summary>
	/// Refreshes the region and applies changes to the control
	/// </summary>
	private void OnRegionChanged(Size? renderSize = default) {
		if (_IgnoreRegionChange)
			return;

		var root = _RootGrid;
		if (root is null)
			return;

		var renderedSize = renderSize ?? RenderSize;
		var region = Region;

		// An empty or zero-sized region leaves the grid as it is.
		if (region.IsEmpty || region == default)
			return;

		// Example: with width 200 and a region at X 20 and width 100, the columns get 19*, 100*
		// and 80*, so they share the root width in that proportion. Margins are clamped at zero.
		root.ColumnDefinitions[0].Width = new GridLength(Math.Max(0.0d, region.Left - 1.0d), GridUnitType.Star);
		root.ColumnDefinitions[1].Width = new GridLength(region.Width, GridUnitType.Star);
		root.ColumnDefinitions[2].Width = new GridLength(Math.Max(0.0d, renderedSize.Width - region.Right), GridUnitType.Star);
		root.RowDefinitions[0].Height = new GridLength(Math.Max(0.0d, region.Top - 1.0d), GridUnitType.Star);
		root.RowDefinitions[1].Height = new GridLength(region.Height, GridUnitType.Star);
		root.RowDefinitions[2].Height = new GridLength(Math.Max(0.0d, renderedSize.Height - region.Bottom), GridUnitType.Star);
	}

	/// <summary>
	/// Stores the border's laid-out position and size as the new Region. The finally block clears
	/// the guard flag even if setting Region throws.
	/// </summary>
	private void Splitter_DragCompleted(object sender, DragCompletedEventArgs e) {
		if (_SelectionBorder is not { } border)
			return;

		try {
			_IgnoreRegionChange = true;
			var location = border.TranslatePoint(new Point(0.0d, 0.0d), this);
			Region = new Rect(location, border.RenderSize);
		}
		finally {
			_IgnoreRegionChange = false;
		}
	}

	/// <summary>
	/// Gets a visual child of this control. Throws <see cref="InvalidOperationException"/> if the template part if not found, or an incorrect type.
	/// </summary>
	private T GetTemplateChild<T>(string name) where T : DependencyObject {
		if (GetTemplateChild(name) is not T child)
			throw new InvalidOperationException($"The template part named {name} was not found or is not of the expected type");

		return child;
	}
}
