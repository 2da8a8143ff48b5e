/*
 * Resolves a node to the node that owns its file data, loads that node's metadata if it was never
 * loaded, and then asks the index service for the file's info. Subclip, subclip-stream and marker
 * nodes are looked up through the file list. Any other node is used as given.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.ViewModels.Nodes;

namespace INPUT.Lib.Indexing;

internal static class IndexServiceExtensions
{
    public static async Task<VideoFileInfo?> GetFileInfo(this IIndexService indexService, BaseInputNode node, IFileList fileList, IFileLoader fileLoader, CancellationToken token)
    {
        // A subclip matches a source whose Id equals either its SourceId or its subclip's
        // SourceInputNodeId. Other node types, or a lookup with no match, fall back to the node
        // passed in.
        var node2 =
            node switch
            {
                SubclipInputNode subclipInputNode => fileList.GetAllInputNodes().OfType<BaseInputNode>().FirstOrDefault(x => x.Id == subclipInputNode.SourceId || x.Id == subclipInputNode.Subclip.SourceInputNodeId),
                SubclipStreamInputNode subclipStreamInputNode => fileList.GetAllInputNodes().OfType<BaseInputNode>().FirstOrDefault(x => x.Id == subclipStreamInputNode.Subclip.SourceInputNodeId),
                MarkerInputNode markerInputNode => fileList.GetFileInputNodeFromMarkerInputNode(markerInputNode),
                _ => null!
            } ??
            node;

        // Only file nodes whose metadata status is still None get loaded, so the index lookup
        // below sees loaded data.
        if (node2 is BaseFileInputNode { MetadataLoadStatus: Lib.Models.MetadataLoadStatus.None })
        {
            await fileLoader.LoadNodeData([node2.GetData()], null, token).ConfigureAwait(false);
        }

        // Yields null when the node's data is not IInputNodeData.
        return
            node2.GetData() switch
            {
                Lib.Arguments.Interfaces.IInputNodeData fileInputNodeData => await indexService.GetFileInfo(fileInputNodeData, null, token).ConfigureAwait(false),
                _ => null
            };
    }
}
