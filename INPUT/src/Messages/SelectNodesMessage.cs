using INPUT.ViewModels.Nodes;

namespace INPUT.Messages;

/// <summary>
/// Replaces the selected nodes.
/// </summary>
internal record SelectNodesMessage
{
    /// <summary>
    /// Passing no nodes gives an empty list, so nothing remains selected.
    /// </summary>
    public SelectNodesMessage(params IInputNode[] nodes)
    {
        Nodes = nodes;
    }

    public IReadOnlyList<IInputNode> Nodes { get; }
}
