/*
 * Defines an attribute that tags classes with a node type, a record for one ordered input, an
 * abstract node base that orders the node paths of its inputs and resolves their data, and an
 * image-codec check. When inputs change, OnInputsChanged rebuilds OrderedItems with one item per
 * graph, numbered by that graph's position. OrderedInputs later maps each item's NodePathIndex
 * back to that graph's first root node. The indices stay meaningful only while Graphs yields the
 * same sequence as at rebuild time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;

namespace INPUT.ViewModels.Nodes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NodeTypeAttribute : Attribute
    {
        public NodeTypeEnum NodeType { get; set; }

        public NodeTypeAttribute(NodeTypeEnum nodeType)
        {
            NodeType = nodeType;
        }
    }

    public record OrderedInput
    {
        public string DisplayName { get; init; } = string.Empty;
        public int Index { get; init; }
        public int NodePathIndex { get; init; }
    }

    public abstract class OrderedConsumingNode<TItem>
        : BaseNode, IConsumeAllInputs
        where TItem : OrderedInput, new()
    {
        public IEnumerable<Graph<INode>> Graphs =>
            Inputs.SelectMany(x => x.GetNodePaths());

        protected IEnumerable<INodeData> OrderedInputs(IReadOnlyDictionary<INode, INodeData> nodeDataContext)
        {
            var graphs = Graphs.ToList();
            // Items are visited in OrderedItems order, so reordering that list reorders the
            // result. A graph with no root item is dropped by OfType. Data found in
            // nodeDataContext takes precedence over the node's own GetData.
            return OrderedItems
                .Select(x => graphs[x.NodePathIndex].GetRootItems()
                    .FirstOrDefault())
                .OfType<INode>()
                .Select(x => nodeDataContext.TryGetValue(x, out INodeData? nodeData)
                    ? nodeData
                    : x.GetData());
        }

        protected override void OnInputsChanged(IList<INode> newInputs)
        {
            OrderedItems.Clear();
            // Brings InternalOrdered in line with the current inputs before the items are rebuilt.
            SyncInternalList();
            OrderedItems.AddRange(Graphs
                .Select((graph, index) =>
                {
                    // Index and NodePathIndex both start as the graph position. DisplayName joins,
                    // with no separator, input node names and other nodes' type descriptions along
                    // the path from its root.
                    var ordered = new TItem
                    {
                        NodePathIndex = index,
                        Index = index,
                        DisplayName = string.Join("", graph.GetAllItemsFromRoot()
                            .Select(x => x is IInputNode n
                                ? n.Name
                                : x.GetType().GetDescription()))
                    };

                    return ordered;
                }));
        }

        public List<TItem> OrderedItems { get; protected set; } = [];

        private List<INode> InternalOrdered { get; set; } = [];

        /// <summary>
        /// results and InternalOrdered are the same list. File group nodes expand into their files.
        /// Entries no longer present are removed and new ones are appended, so surviving entries
        /// keep their relative order.
        /// </summary>
        private void SyncInternalList()
        {
            var results = InternalOrdered;
            var node = this;

            var flatList = NodeMixins.GetInputNodes(node)
                .SelectMany(x => x is FileGroupInputNode input ? input.Files(true).Cast<IInputNode>() : new[] { x })
                .Cast<INode>()
                .ToList();


            // Clean up

            InternalOrdered
                .Where(internalNode => !flatList.Contains(internalNode))
                .ToList()
                .ForEach(removedNode => InternalOrdered.Remove(removedNode));

            // Fill with new
            flatList
                .Where(newInput => !results.Contains(newInput))
                .ToList()
                .ForEach(newInsertion => results.Add(newInsertion));
        }
    }

    public static class OutputCodecMixins
    {
        /// <summary>
        /// Cur, Jpeg, Png, Bmp and Tif count as image codecs; any other value returns false.
        /// </summary>
        public static bool IsImageType(this OutputCodec codec)
        {
            switch (codec)
            {
                case OutputCodec.Cur:
                case OutputCodec.Jpeg:
                case OutputCodec.Png:
                case OutputCodec.Bmp:
                case OutputCodec.Tif:
                    return true;
                default:
                    return false;
            }
        }
    }
}
