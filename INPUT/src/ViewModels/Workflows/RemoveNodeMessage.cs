/*
 * Public positional record that carries one node as a message payload.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Workflows;

public record RemoveNodeMessage(INode Node);
