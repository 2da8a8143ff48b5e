using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services;

public static class NodePreviewImageMixins
{
    /// <summary>
    /// The node's preview image (<see cref="NodeMixins.GetImagePath"/>: an image file is its own preview), with a play
    /// button drawn over a generated preview when a thumbnail is asked for and an overlay service is given. Null when
    /// the node has no preview.
    /// </summary>
    public static async Task<string?> GetNodePreviewImagePath(this IInputNode node, IBitmapService bitmapService, bool thumbnail,
        IFileList? fileList = null, ITempFileManager? tempFileManager = null, IFileLoader? loader = null,
        IPlayButtonOverlayService? playButtonOverlayService = null)
    {
        var path = await NodeMixins.GetImagePath(node, bitmapService).ConfigureAwait(false);
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        return thumbnail && playButtonOverlayService is not null && path != (node as FileInputNode)?.FilePath
            ? playButtonOverlayService.AddPlayButtonOverlay(path)
            : path;
    }
}
