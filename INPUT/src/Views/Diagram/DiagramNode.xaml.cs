/*
 * Diagram control for a node with both connectors. It exposes SourceConnector, SinkConnector and
 * its DataContext as the node, starts at the top-left, and leaves move deltas unchanged.
 */
using System.Windows.Controls;
using System.Windows.Media;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Diagram;

public partial class DiagramNode : UserControl, IDiagramItem
{
    public DiagramNode()
    {
        InitializeComponent();
    }

    public DiagramDesigner.Connector Source => SourceConnector;
    public DiagramDesigner.Connector Sink => SinkConnector;
    /// <summary>
    /// Null when DataContext is not an INode.
    /// </summary>
    public INode Node => DataContext as INode;

    /// <summary>
    /// An empty body means the requested deltaX and deltaY are applied as given.
    /// </summary>
    public void OnMove(ref double deltaX, ref double deltaY)
    {
        // do nothing
    }

    #region IHaveStartingPosition Implementation

    public AlignmentX? GetStartingHorizontalAlignment()
    {
        return AlignmentX.Left;
    }

    public AlignmentY? GetStartingVerticalAlignment()
    {
        return AlignmentY.Top;
    }

    #endregion
}
