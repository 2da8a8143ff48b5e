using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;

namespace INPUT.Lib.Execution.Steps
{
    public abstract class StitchTogetherRewriteStepBase : ExecutionStep
    {
        protected StitchTogetherRewriteStepBase(ExecutionGraph graph)
        {
            Graph = graph ?? throw new ArgumentNullException(nameof(graph));
        }

        protected ExecutionGraph Graph { get; }

        /// <summary>
        /// Determines whether the graph can be rewritten, extracting the unique downstream output node and the typed input file nodes when it can.
        /// </summary>
        /// <returns><see langword="true"/> when the graph contains more than one input, all inputs are file inputs and exactly one output node is downstream of the inputs; otherwise <see langword="false"/>.</returns>
        protected bool CanRewriteGraph(List<IInputNodeData> inputs,
            [NotNullWhen(true)] out INodeData? output,
            [NotNullWhen(true)] out IReadOnlyList<FileInputNodeData>? files)
        {
            files = null;
            output = null;
            // A single input has nothing to stitch together.
            if (inputs.Count <= 1)
                return false;
            // An exact type check is used, so subclasses of FileInputNodeData also block the
            // rewrite.
            if (inputs.Any(x => x.GetType() != typeof(FileInputNodeData)))
                return false;

            // Distinct by reference collapses the shared downstream node reached from every input
            // into one entry.
            var outputs = inputs
                .SelectMany(n => Graph.GetNextItems(n, false))
                .Distinct(ReferenceEqualityComparer.Instance)
                .Cast<INodeData>()
                .ToList();
            // Inputs feeding different outputs, or none, cannot be merged into one stitched input.
            if (outputs.Count != 1)
                return false;

            output = outputs[0];
            files = inputs.Cast<FileInputNodeData>().ToList();
            return true;
        }
    }
}
