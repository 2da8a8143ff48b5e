using INPUT.Interfaces;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.FileList;

/// <summary>
/// Provides extension methods for determining hierarchical relationships between nodes.
/// </summary>
/// <remarks>These methods support checking both visual and logical hierarchical relationships, including
/// parent-child and ancestor relationships.</remarks>
internal static class NodeExtensions
{
    /// <summary>
    /// Determines whether the current node is a visual ancestor of the specified node.
    /// </summary>
    /// <param name="self">The current node being evaluated as a visual ancestor.</param>
    /// <param name="other">The node to check for visual descendance from the current node.</param>
    /// <returns><see langword="true"/> if the current node is a visual ancestor of the specified node; otherwise, <see
    /// langword="false"/>.</returns>
    public static bool IsVisualAncestorOf(this BaseInputNode self, BaseInputNode other)
    {
        // Visual ancestry is membership in the node's descendant tree. It costs one walk of that
        // tree per call.
        return self.GetAllDescendants().Contains(other);
    }

    /// <summary>
    /// Determines whether the current node is a logical ancestor of the specified node.
    /// </summary>
    /// <remarks>A logical ancestor is defined by relationships such as stream-to-subclip association or
    /// marker-to-source association, depending on the node types involved.</remarks>
    /// <param name="self">The node being evaluated as a potential logical ancestor.</param>
    /// <param name="other">The node to check for logical descent from the current node.</param>
    /// <returns><see langword="true"/> if the current node is a logical ancestor of the specified node; otherwise, <see
    /// langword="false"/>.</returns>
    public static bool IsLogicalAncestorOf(this BaseInputNode self, BaseInputNode other)
    {
        // A subclip stream descends from a plain stream that carries the same stream, or from the
        // file the subclip was cut from.
        if (other is SubclipStreamInputNode subclipStream)
        {
            // Subclip streams are excluded so one subclip stream never counts as the ancestor of
            // another that shares its stream.
            return self switch
            {
                StreamInputNode stream when stream is not SubclipStreamInputNode => subclipStream.Stream.Equals(stream.Stream),
                FileInputNode video => subclipStream.Subclip.SourceInputNodeId == video.Id,
                _ => false
            };
        }

        // A marker's source is a stream id. A file is its ancestor when any of the file's streams
        // has that id.
        if (other is MarkerInputNode marker)
        {
            return self switch
            {
                StreamInputNode stream => stream.Id == marker.SourceId,
                FileInputNode file => file.Streams.Any(s => s.Id == marker.SourceId),
                _ => false
            };
        }

        // Nodes other than subclip streams and markers have no logical ancestor.
        return false;
    }
}
