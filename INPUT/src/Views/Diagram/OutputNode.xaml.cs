/*
 * Diagram control for a node with only an incoming connector. It can be dragged vertically only.
 * Its starting alignment comes from its DataContext when that implements IHaveStartingPosition.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Diagram;

public partial class OutputNode : UserControl, IDiagramItem
{
    public DiagramDesigner.Connector Source => null!;
    public DiagramDesigner.Connector Sink => SinkConnector;
    public INode Node => DataContext as INode;

    public OutputNode()
    {
        InitializeComponent();
    }

    public void OnMove(ref double deltaX, ref double deltaY)
    {
        // Cancels any horizontal movement, while deltaY passes through unchanged.
        deltaX = 0;
    }

    #region IHaveStartingPosition Implementation

    public AlignmentX? GetStartingHorizontalAlignment()
    {
        // Right is used both when DataContext lacks IHaveStartingPosition and when it returns
        // null.
        return DataContext is not IHaveStartingPosition position
            ? AlignmentX.Right
            : position.GetStartingHorizontalAlignment() ?? AlignmentX.Right;
    }

    public AlignmentY? GetStartingVerticalAlignment()
    {
        // Unlike the horizontal case there is no fallback, so this may return null.
        return DataContext is not IHaveStartingPosition position
            ? null
            : position.GetStartingVerticalAlignment();
    }

    #endregion
}
