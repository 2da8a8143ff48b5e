/*
 * A selectable WPF control that draws a routed line from a source connector's data to a sink
 * connector. The path is rebuilt once on load and again whenever either connector's locator
 * reports a position change. Each new path geometry recomputes the arrow anchors, arrow angles and
 * label midpoint through the generated change hook. Clicks go through the parent DesignerCanvas's
 * selection service, and a connection that becomes selected is raised above the canvas's other
 * connections.
 */
namespace INPUT.Views.Diagram.DiagramDesigner;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;

[ObservableObject]
public partial class Connection : Control, ISelectable
{
    /// <summary>
    /// Taken from the source connector; UpdatePathGeometry asks it to find the source's connector
    /// info by data context.
    /// </summary>
    private IConnectorLocator SourceLocator { get; }
    public object Source { get; }
    public Connector Sink { get; }
    public Guid ID { get; } = Guid.NewGuid();

    [ObservableProperty]
    private ArrowSymbol _SinkArrowSymbol = ArrowSymbol.Arrow;
    [ObservableProperty]
    private PathGeometry? _PathGeometry;
    [ObservableProperty]
    private Point _AnchorPositionSource;
    [ObservableProperty]
    private double _AnchorAngleSource;
    [ObservableProperty]
    private Point _AnchorPositionSink;
    [ObservableProperty]
    private double _AnchorAngleSink;
    [ObservableProperty]
    private DoubleCollection _StrokeDashArray = new DoubleCollection();
    [ObservableProperty]
    private ArrowSymbol _SourceArrowSymbol;
    [ObservableProperty]
    private Point _LabelPosition;
    [ObservableProperty]
    private bool _IsSelected;

    public Connection(Connector source, Connector sink)
    {
        this.SourceLocator = source.Locator;

        // Weak subscriptions on both ends share one handler, so moving either end reroutes the
        // line without the locators holding this control alive.
        WeakEventManager<IConnectorLocator, EventArgs>.AddHandler(this.SourceLocator, nameof(IConnectorLocator.PositionChanged), this.SourceLocator_PositionChanged);
        WeakEventManager<IConnectorLocator, EventArgs>.AddHandler(sink.Locator, nameof(IConnectorLocator.PositionChanged), this.SourceLocator_PositionChanged);

        // Stores the source connector's DataContext, not the connector itself.
        this.Source = source.DataContext;

        this.Sink = sink;

        // Builds the first path on load, so the line appears before any connector moves.
        this.Loaded += (_, _) => this.UpdatePathGeometry();
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
        base.OnMouseDown(e);

        if (VisualTreeHelper.GetParent(this) is DesignerCanvas designer)
        {
            // Shift or Control toggles this line's membership in the selection. A plain click on
            // an already selected line leaves the selection as it is.
            if ((Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Control)) != ModifierKeys.None)
            {
                if (this.IsSelected)
                {
                    designer.SelectionService.RemoveFromSelection(this);
                }
                else
                {
                    designer.SelectionService.AddToSelection(this);
                }
            }
            else
            {
                if (!this.IsSelected)
                {
                    designer.SelectionService.SelectItem(this);
                }
            }

            this.Focus();
            e.Handled = true;
        }
    }

    private void SourceLocator_PositionChanged(object? sender, EventArgs e)
    {
        this.UpdatePathGeometry();
    }

    private void UpdatePathGeometry()
    {
        // Invoke runs the rebuild synchronously on this control's UI thread, whichever thread
        // raised the position event.
        this.Dispatcher.Invoke(new Action(() =>
        {
            if (this.Source is { } source && this.Sink is Connector sink)
            {
                // If Find returns null, the previous geometry stays in place.
                var sinkInfo = this.SourceLocator.Find(source, ConnectorRoles.Source);
                if (sinkInfo is { } info)
                {
                    var pathFigure = PathFinder.GetPath(info, sink.GetInfo());
                    var pathFigures = new PathGeometry();
                    pathFigures.Figures.Add(pathFigure);
                    // This assignment triggers UpdateAnchorPosition, before the start-point shift
                    // and the dot below are applied.
                    this.PathGeometry = pathFigures;

                    if (info.WithOffset)
                    {
                        // Moves the start 12 units down and marks it with a dot of radius 2.
                        pathFigure.StartPoint += new Vector(0.0, 12.0);

                        pathFigures.AddGeometry(new EllipseGeometry
                        {
                            Center = pathFigure.StartPoint,
                            RadiusX = 2.0,
                            RadiusY = 2.0
                        });
                    }
                }
            }
        }));
    }

    private void UpdateAnchorPosition()
    {
        if (this.PathGeometry is null)
        {
            return;
        }

        this.PathGeometry.GetPointAtFractionLength(0.0, out var p0, out var v0);
        this.PathGeometry.GetPointAtFractionLength(1.0, out var p1, out var v1);
        this.PathGeometry.GetPointAtFractionLength(0.5, out var labelPosition, out _);

        // The source tangent is negated so its angle points back out of the line. A tangent of
        // (1,0) gives 180° here and 0° at the sink.
        this.AnchorAngleSource = Math.Atan2(-v0.Y, -v0.X) * (180.0 / Math.PI);
        this.AnchorAngleSink = Math.Atan2(v1.Y, v1.X) * (180.0 / Math.PI);

        // Pushes each anchor 5 tangent lengths past its end. For example, p0 (10,10) with v0 (1,0)
        // becomes (5,10).
        p0.Offset(-v0.X * 5.0, -v0.Y * 5.0);
        p1.Offset(v1.X * 5.0, v1.Y * 5.0);

        this.AnchorPositionSource = p0;
        this.AnchorPositionSink = p1;
        this.LabelPosition = labelPosition;
    }

    private void ToggleLineToTop()
    {
        if (VisualTreeHelper.GetParent(this) is DesignerCanvas canvas)
        {
            // Every connection is reset to z-index 0 before this one is set to 1, so only the
            // latest selected line sits on top.
            foreach (var connection in canvas.Connections)
            {
                Panel.SetZIndex(connection, 0);
            }

            Panel.SetZIndex(this, 1);
        }
    }

    partial void OnPathGeometryChanged(PathGeometry? value)
    {
        this.UpdateAnchorPosition();
    }

    partial void OnIsSelectedChanged(bool value)
    {
        if (value)
        {
            this.ToggleLineToTop();
        }
    }
}
