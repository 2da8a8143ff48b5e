using System.IO;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services;

public static class NodePreviewImageMixins
{
    /// <summary>
    /// An image file is its own preview. Any other node's preview is the image file the bitmap service writes for it,
    /// with a play button drawn over it when a thumbnail is asked for and an overlay service is given. Null when the
    /// node has no preview.
    /// </summary>
    public static async Task<string?> GetNodePreviewImagePath(this IInputNode node, IBitmapService bitmapService, bool thumbnail,
        IFileList? fileList = null, ITempFileManager? tempFileManager = null, IFileLoader? loader = null,
        IPlayButtonOverlayService? playButtonOverlayService = null)
    {
        if (node is FileInputNode { FilePath: { } filePath } && new FileInfo(filePath).Extension.IsImageExtension())
        {
            return filePath;
        }

        var path = await bitmapService.GetPreviewPathForNode(node).ConfigureAwait(false);
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        return thumbnail && playButtonOverlayService is not null
            ? playButtonOverlayService.AddPlayButtonOverlay(path)
            : path;
    }
}
