/*
 * Returns the list of extension strings for a set of input nodes.
 */
namespace INPUT.ViewModels.Nodes;

public interface INodeExtensionService
{
    List<string> GetExtensions(IReadOnlyList<INode> inputs);
}
