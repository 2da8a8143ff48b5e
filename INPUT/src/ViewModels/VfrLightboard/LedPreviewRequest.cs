/*
 * Carries a node to preview and a flag for aligning images.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.VfrLightboard
{
    public record LedPreviewRequest(INode Node)
    {
        public INode Node { get; init; } = Node;
        public bool AlignImages { get; init; }
    }
}
