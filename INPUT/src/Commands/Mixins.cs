/*
 * Turns a selection list into input nodes, replacing each file group with its sub-nodes.
 */
using System.Collections;
using INPUT.ViewModels.Nodes;

namespace INPUT.Commands;

static class Mixins
{
    public static IEnumerable<IInputNode> FlattenSelection(this IList list)
    {
        // Items that are not IInputNode are dropped without error.
        return list.OfType<IInputNode>()
            .SelectMany(x => x switch
            {
                FileGroupInputNode group => group.GetSubNodes(),
                _ => new[] { x }
            });
    }
}
