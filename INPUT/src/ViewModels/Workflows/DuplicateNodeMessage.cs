/*
 * Positional record that wraps one node as a message payload.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Workflows;

internal record DuplicateNodeMessage(INode Node);
