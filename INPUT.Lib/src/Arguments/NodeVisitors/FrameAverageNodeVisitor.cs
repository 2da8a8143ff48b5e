/*
 * Visitor for frame-average output nodes. Its single handler turns such a node into one output
 * argument. The path comes from the base class's GetOutputPath for that node and graph.
 */
using System;
using System.Collections.Generic;
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Arguments.NodeVisitors
{
    internal class FrameAverageNodeVisitor : FfmpegNodeVisitor
    {
        public FrameAverageNodeVisitor(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        protected override void RegisterNodeHandlers(TypedJumpTable<INodeData, Graph<INodeData>, IEnumerable<IOption>> nodeHandlers)
        {
            nodeHandlers.Set<FrameAverageOutputNodeData>(Handle);
        }

        /// <summary>
        /// This is an iterator, so GetOutputPath runs only when the caller enumerates the result.
        /// </summary>
        private IEnumerable<IOption> Handle(FrameAverageOutputNodeData node, Graph<INodeData> graph)
        {
            var outputPath = GetOutputPath(node, graph);

            yield return new OutputArgument(outputPath);
        }
    }
}
