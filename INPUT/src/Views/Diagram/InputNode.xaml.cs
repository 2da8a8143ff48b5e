/*
 * Diagram control for a node with only an outgoing connector. Its IDiagramItem members are
 * implemented explicitly, so they can be reached only through that interface. It starts at the
 * top-left.
 */
using System.Windows.Controls;
using System.Windows.Media;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Diagram;

public partial class InputNode : UserControl,  IDiagramItem
{
    DiagramDesigner.Connector IDiagramItem.Source => SourceConnector;
    /// <summary>
    /// Returns null because this control has no sink connector.
    /// </summary>
    DiagramDesigner.Connector IDiagramItem.Sink => null!;
    INode IDiagramItem.Node => DataContext as INode;

    public InputNode()
    {
        InitializeComponent();
    }
    
    /// <summary>
    /// Leaves both deltas untouched, so movement is unrestricted.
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
