/*
 * Splits an execution graph, starting from a chosen node, into separate graphs, one for each path
 * of work. A clone first loses the items that GetAllNextItems returns for the starting node. Each
 * file group input is then replaced by one node per file. Finally each leaf is walked backwards
 * through its predecessors to build sub-graphs, which are yielded lazily as ExecutionGraph clones.
 */
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;

namespace INPUT.Lib.Extensions;

/// <summary>
/// Represents extensions for <see cref="ExecutionGraph"/>.
/// </summary>
public static class ExecutionGraphMixins
{
    /// <summary>
    /// Gets <see cref="ExecutionGraph"/> clones starting from the specified <see cref="INodeData"/>.
    /// </summary>
    /// <param name="input">The <see cref="ExecutionGraph"/> being cloned.</param>
    /// <param name="startingNode">The node in which to start processing the graph.</param>
    /// <returns>An <see cref="IEnumerable{T}"/> of <see cref="ExecutionGraph"/> instances.</returns>
    public static IEnumerable<ExecutionGraph> GetExecutionGraphs(this ExecutionGraph input, INodeData startingNode)
    {
        var graph = input.CloneGraphToStartingNode(startingNode);
        graph.SetUsableNodes();

        return graph.GetNodePaths().Select(x => x.Clone<ExecutionGraph>());
    }

    private static Graph<INodeData> CloneGraphToStartingNode(this ExecutionGraph input, INodeData startingNode)
    {
        var graph = input.Clone();

        // The loop enumerates the original input rather than the clone, so removing items from the
        // clone does not disturb the enumeration.
        foreach (var node in input.GetAllNextItems(startingNode, false))
        {
            graph.Remove(node, false);
        }

        return graph;
    }

    private static void SetUsableNodes(this Graph<INodeData> graph)
    {
        // ToList captures the groups first, because the loop below removes and adds items in the
        // same graph.
        var nodes = graph.GetAllItems().OfType<FileGroupInputNodeData>().ToList();

        foreach (var node in nodes)
        {
            // Successors are captured before Remove so that each file can be connected to them
            // afterwards. For example, a group of 3 files feeding one filter becomes 3 file nodes,
            // each connected to that filter.
            var next = graph.GetNextItems(node, false).ToList();
            graph.Remove(node, false);

            foreach (var file in node.Files)
            {
                graph.Add(file);

                foreach (var item in next)
                {
                    graph.Connect(file, item);
                }
            }
        }
    }

    private static IEnumerable<Graph<INodeData>> GetNodePaths(this Graph<INodeData> graph)
    {
        foreach (var leaf in graph.GetLeafItems())
        {
            foreach (var subGraph in graph.ProcessNode(leaf))
            {
                yield return subGraph;
            }
        }
    }

    private static IEnumerable<Graph<INodeData>> ProcessNode(this Graph<INodeData> graph, INodeData node, Graph<INodeData>? workingGraph = null)
    {
        // Looks for a downstream IConsumeAllInputs node in the working graph when there is one,
        // and otherwise in the full graph.
        var containsConsumeAll = (workingGraph ?? graph).GetAllNextItems(node, true).OfType<IConsumeAllInputs>().Any();
        var previousNodes = graph.GetPreviousItems(node, false).ToList();

        if (previousNodes.Any())
        {
            // A downstream node here consumes all of its inputs, so every predecessor joins one
            // shared working graph and a single graph holding all branches is yielded.
            if (containsConsumeAll)
            {
                var newWorkingGraph = workingGraph ?? new Graph<INodeData>(node);

                foreach (var previousNode in previousNodes)
                {
                    newWorkingGraph.Add(previousNode);
                    newWorkingGraph.Connect(previousNode, node);

                    // ProcessNode is an iterator and does nothing until enumerated, so this loop
                    // forces the recursion that adds the earlier nodes to the shared graph. The
                    // results themselves are discarded.
                    foreach (var _ in graph.ProcessNode(previousNode, newWorkingGraph)) ;
                }

                yield return newWorkingGraph;
            }
            else
            {
                foreach (var previousNode in previousNodes)
                {
                    // Each predecessor gets its own copy of the working graph, so two predecessors
                    // give two separate paths.
                    var newWorkingGraph = workingGraph is null ? new Graph<INodeData>(node) : workingGraph.Clone();
                    newWorkingGraph.Add(previousNode);
                    newWorkingGraph.Connect(previousNode, node);

                    foreach (var subGraph in graph.ProcessNode(previousNode, newWorkingGraph))
                    {
                        yield return subGraph;
                    }
                }
            }
        }
        else
        {
            // With no predecessors the path is complete. A leaf that has no predecessors yields a
            // graph holding only itself.
            yield return workingGraph ?? new Graph<INodeData>(node);
        }
    }
}
