/*
 * Diagram control for a node that has only an outgoing connector. It exposes SourceConnector as
 * its source, null as its sink, and its DataContext as the node. It starts at the top-left, and
 * its OnMove leaves both move deltas unchanged.
 */
using System.Windows.Controls;
using System.Windows.Media;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Diagram;

public partial class BrokenNode : UserControl, IDiagramItem
{
    public BrokenNode()
    {
        InitializeComponent();
    }

    #region IDiagramItem

    DiagramDesigner.Connector IDiagramItem.Source => SourceConnector;
    DiagramDesigner.Connector IDiagramItem.Sink => null!;
    /// <summary>
    /// Null when DataContext is not an INode; the null-forgiving operator only silences the
    /// compiler warning.
    /// </summary>
    INode IDiagramItem.Node => (DataContext as INode)!;

    #endregion IDiagramItem

    #region IHaveStartingPosition Implementation

    public AlignmentX? GetStartingHorizontalAlignment() => AlignmentX.Left;

    public AlignmentY? GetStartingVerticalAlignment() => AlignmentY.Top;

    #endregion IHaveStartingPosition Implementation

    public void OnMove(ref double deltaX, ref double deltaY)
    {
        // do nothing
    }
}
