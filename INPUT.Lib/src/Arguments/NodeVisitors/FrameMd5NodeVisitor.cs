/*
 * Builds arguments that write per-frame MD5 checksums, and visits only input nodes and frame-MD5
 * output nodes. Each output yields an overwrite argument, then an output argument forced to the
 * framemd5 format. Before the complex filter is built, the graph is rebuilt from its root and leaf
 * items only. Every root is connected directly to every leaf, so any nodes between them are left
 * out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Arguments.NodeVisitors
{
    public class FrameMd5NodeVisitor : FfmpegNodeVisitor
    {
        public FrameMd5NodeVisitor(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }


        protected override void RegisterNodeHandlers(TypedJumpTable<INodeData, Graph<INodeData>, IEnumerable<IOption>> nodeHandlers)
        {
            nodeHandlers.Set<FrameMd5OutputNodeData>(Handle);
        }

        protected override IEnumerable<INodeData> GetNodes(Graph<INodeData> graph)
        {
            // Nodes of any other type are dropped here, so only inputs and frame-MD5 outputs reach
            // GetOptions.
            var result = base.GetNodes(graph)
                .Where(x => (x is IInputNodeData) || (x is FrameMd5OutputNodeData));

            return result;
        }

        protected override void BuildComplexFilterArgument(Graph<INodeData> executionGraph, List<IOption> options, IDataProvider provider)
        {
            // Inputs are materialized because they are walked again for every output in the loop
            // below.
            var inputs = executionGraph.GetRootItems().ToList();
            var outputs = executionGraph.GetLeafItems();

            // With two inputs and one output, the new graph has three items and two edges, each
            // running input to output. The base then builds the filter from that reduced graph.
            var newGraph = new ExecutionGraph();
            foreach (var input in inputs)
            {
                newGraph.Add(input);
            }

            foreach (var output in outputs)
            {
                // foreach output, compute the framemd5
                newGraph.Add(output);
                inputs.ForEach(x =>
                {
                    newGraph.Connect(x, output);
                });
            }

            base.BuildComplexFilterArgument(newGraph, options, provider);
        }

        private IEnumerable<IOption> Handle(FrameMd5OutputNodeData node, Graph<INodeData> graph)
        {
            // This is yielded ahead of the output argument, so it comes before the output in the
            // option sequence.
            yield return new OverwriteOutputArgument();

            var outputPath = GetOutputPath(node, graph);

            yield return new OutputArgument(outputPath)
            {
                ModifierArguments =
                {
                    new ForceOutputCodecArgument("framemd5"),
                }
            };
        }
    }
}
