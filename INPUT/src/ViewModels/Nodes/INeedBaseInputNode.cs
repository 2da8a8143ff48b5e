/*
 * Requires only a readable Name.
 */
namespace INPUT.ViewModels.Nodes;

public interface INeedBaseInputNode
{
    string Name { get; }
}
