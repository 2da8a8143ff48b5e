/*
 * Carries a node to add and an optional group name.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.Messages;
public record AddNodeMessage(BaseFileInputNode Node, string? GroupName)
{
    public AddNodeMessage(BaseFileInputNode node) : this(node, null)
    {
    }
}
