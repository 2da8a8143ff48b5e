/*
 * Extension helpers that read subclip and content-warning state from input nodes by testing which
 * concrete node type they are.
 */
using INPUT.Lib.Models;
using INPUT.ViewModels.Nodes;

namespace INPUT.Utilities
{
    public static class BaseInputNodeMixins
    {
        /// <summary>
        /// Both subclip node types expose their own Subclip; any other node type yields null.
        /// </summary>
        public static Subclip? GetSubclip(this BaseInputNode node)
        {
            if(node is SubclipInputNode subclipInputNode) return subclipInputNode.Subclip;
            if(node is SubclipStreamInputNode subclipStreamInputNode) return subclipStreamInputNode.Subclip;
            return null;
        }

        public static bool HasActiveContentWarning(this BaseInputNode node)
        {
            if(node is BaseFileInputNode fileNode && fileNode.HasContentWarning && !fileNode.ContentWarningAcknowledged) return true;
            // A stream node keeps its warning flags on its FileNode, so the same unacknowledged
            // check runs there.
            if(node is StreamInputNode streamInputNode && streamInputNode.FileNode.HasContentWarning && !streamInputNode.FileNode.ContentWarningAcknowledged) return true;
            return false;
        }
    }
}
