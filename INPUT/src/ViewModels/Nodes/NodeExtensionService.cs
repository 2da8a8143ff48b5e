/*
 * Works out which output file extensions fit a set of nodes: it reduces each node to the output
 * types of its underlying input nodes, then adds one extension per matching data type.
 */
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Interfaces;

namespace INPUT.ViewModels.Nodes;

public class NodeExtensionService : INodeExtensionService
{
    public List<string> GetExtensions(IReadOnlyList<INode> inputs)
    {
        var possibleExtensions = new List<string>();

        // Middle nodes contribute their input nodes, and other non-input nodes contribute nothing,
        // so an empty input yields an empty list.
        var typeExtensions = inputs.SelectMany(x =>
            {
                return x is IMiddleNode middleNode ? middleNode.GetInputNodes() :
                    x is IInputNode node ? new[] {node} :
                    Array.Empty<IInputNode>();
            })
            .SelectMany(x =>
                {
                    // File groups are replaced by their non-group members' types, and the hash set
                    // drops duplicates.
                    return x is FileGroupInputNode fileGroupInputNode ?
                        fileGroupInputNode.GetAllInputNodes()
                            .Where(i => i is not FileGroupInputNode)
                            .Select(i => i.OutputTypes) :
                        [x.OutputTypes];
                })
            .ToHashSet();

        if (typeExtensions.Contains(NodeDataTypes.Text))
        {
            possibleExtensions.Add(OutputCodec.Wav.GetDescription());
        }

        // Audio and video share one branch, so having both still adds Mp4 only once.
        if (typeExtensions.Contains(NodeDataTypes.Audio) || typeExtensions.Contains(NodeDataTypes.Video))
        {
            possibleExtensions.Add(OutputCodec.Mp4.GetDescription());
        }

        if (typeExtensions.Contains(NodeDataTypes.Image))
        {
            possibleExtensions.Add(OutputCodec.Bmp.GetDescription());
        }

        return possibleExtensions;
    }
}
