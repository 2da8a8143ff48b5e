/*
 * Draws a rubber-band line while a connection is dragged from one or more source connectors over a
 * DesignerCanvas, then adds the connections that the output node validator accepts. Each mouse
 * move with the left button held runs hit testing, which walks up from the element under the
 * pointer to find a sink connector and its diagram item. It then rebuilds the path from the first
 * source connector to the pointer and requests a redraw. Releasing the button releases capture,
 * and the lost-capture handler completes the drag using the HitConnector left by the last hit
 * test. The HitDiagramItem setter owns the hover highlight on diagram items.
 */
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Diagnostics;
using INPUT.Lib;
using INPUT.Services;
using INPUT.Messages;

namespace INPUT.Views.Diagram.DiagramDesigner
{
    /// <summary>
    /// This adorner manages the drawing of the connection between two connectors. 
    /// When the user drags a connection between nodes.
    /// </summary>
    internal partial class ConnectorAdorner : Adorner
    {
        private readonly DesignerCanvas _DesignerCanvas;
        private readonly Pen _DrawingPen;
        private readonly Connector[] _SourceConnectors;
        private DiagramItem? _HitDiagramItem;
        private PathGeometry? _PathGeometry;
        private readonly IOutputNodeValidator _OutputNodeValidator;

        public ConnectorAdorner(DesignerCanvas designer, params Connector[] sourceConnectors) : base(designer)
        {
            // At least one source connector is required because GetPathGeometry always reads index
            // 0.
            Guard.IsGreaterThan(sourceConnectors.Length, 0);

            _DesignerCanvas = designer;
            _SourceConnectors = sourceConnectors;
            _OutputNodeValidator = Locator.GetRequiredService<IOutputNodeValidator>();

            _DrawingPen = new Pen(Brushes.LightSlateGray, 1) { LineJoin = PenLineJoin.Round };
            Cursor = Cursors.Cross;
        }

        /// <summary>
        /// The setter clears IsDragConnectionOver on the previous item before setting it on the new
        /// one, so this adorner highlights at most one item at a time; assigning the current value
        /// does nothing.
        /// </summary>
        private DiagramItem? HitDiagramItem
        {
            get => _HitDiagramItem;
            set
            {
                if (_HitDiagramItem != value)
                {
                    if (_HitDiagramItem is not null)
                    {
                        _HitDiagramItem.IsDragConnectionOver = false;
                    }

                    _HitDiagramItem = value;

                    if (_HitDiagramItem is not null)
                    {
                        _HitDiagramItem.IsDragConnectionOver = true;
                    }
                }
            }
        }
        /// <summary>
        /// Stays null unless the pointer is over a sink connector, in which case releasing the
        /// button adds no connection.
        /// </summary>
        private Connector? HitConnector { get; set; }

        /// <summary>
        /// End the connection.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // Releasing capture raises OnLostMouseCapture, where the connections are actually
            // created.
            ReleaseMouseCapture();
        }

        /// <summary>
        /// Update the tracking information used when rendering the adorner.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Moves without the left button leave the previous path and hit state unchanged.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var hitPoint = e.GetPosition(this);
                HitTesting(hitPoint);
                _PathGeometry = GetPathGeometry(hitPoint);
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Complete the connection.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            Connector? sinkConnector = HitConnector;

            if (sinkConnector is not null)
            {
                Connector[] sourceConnectors = _SourceConnectors;

                // Each source is validated on its own against the same sink, so with three sources
                // of which two pass, two connections are added. A source without a parent item is
                // validated with an empty description.
                for (var i = 0; i < sourceConnectors.Length; i++)
                {
                    var sourceConnector = sourceConnectors[i];
                    var description = sourceConnector.ParentDiagramItem?.Description ?? string.Empty;
                    var request = new NodeConnectionValidationRequest(sourceConnector.DataContext, sinkConnector.DataContext, description);
                    if (_OutputNodeValidator.ValidateConnection(request))
                    {
                        _DesignerCanvas.AddConnection(sourceConnector, sinkConnector);
                    }
                }
            }

            // Clears the highlight so the hovered item is not left marked once the drag ends.
            if (HitDiagramItem is not null)
            {
                HitDiagramItem.IsDragConnectionOver = false;
            }

            base.OnLostMouseCapture(e);
        }

        /// <summary>
        /// Draws the drag connection visual between the source connector and the mouse position.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            dc.DrawGeometry(null, _DrawingPen, _PathGeometry);
            // A transparent fill over the full render size makes the whole adorner hit-testable,
            // so it keeps receiving mouse events away from the drawn line.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }

        /// <summary>
        /// The line from the first source connector to the mouse position.
        /// </summary>
        private PathGeometry GetPathGeometry(Point position)
        {
            PathGeometry geometry = new();
            // Only the first source connector is used as the start point, even when several
            // sources are dragged.
            geometry.Figures.Add(PathFinder.GetPath(_SourceConnectors[0].GetInfo().Position, position));
            return geometry;
        }

        private void HitTesting(Point hitPoint)
        {
            bool perforPhysicalHitTest = false;

            if (_DesignerCanvas.InputHitTest(hitPoint) is DependencyObject it)
            {
                var sourceDiagramItems = _SourceConnectors.Select(x => x.ParentDiagramItem).ToList();

                bool hitNewConnector = false;

                // The walk stops at null, at the canvas, or at any source connector's parent item,
                // so pointing at a source's own node counts as no hit.
                while (it != null && !sourceDiagramItems.Contains(it) && it is not DesignerCanvas)
                {
                    if (it is Connector connector and not null)
                    {
                        // Only connectors whose Role includes the Sink flag count as targets.
                        bool canConnectHit = connector.Role.HasFlag(ConnectorRoles.Sink);

                        if (canConnectHit)
                        {
                            HitConnector = connector;
                            hitNewConnector = true;
                        }
                    }

                    // The first DiagramItem reached ends the walk. A sink connector found below it
                    // is kept; otherwise HitConnector is cleared, so hovering over an item's body
                    // highlights the item but gives no target.
                    if (it is DiagramItem diagramItem and not null)
                    {
                        HitDiagramItem = diagramItem;

                        if (hitNewConnector is false)
                        {
                            HitConnector = null;
                        }

                        return;
                    }
                    else
                    {
                        if (it is Visual or System.Windows.Media.Media3D.Visual3D)
                        {
                            perforPhysicalHitTest = true;
                        }
                        else
                        {
                            perforPhysicalHitTest = false;
                        }

                        // Visual and Visual3D nodes climb the visual tree, and other elements
                        // climb the logical tree.
                        it = perforPhysicalHitTest ? VisualTreeHelper.GetParent(it) : LogicalTreeHelper.GetParent(it);
                    }
                }
            }

            // Reached when no DiagramItem was found; clearing both also removes any highlight.
            HitConnector = null;
            HitDiagramItem = null;
        }
    }
}
