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
    /// An image file is its own preview. Any other node's preview frame is written to a new temporary PNG, with a
    /// play button drawn over it when a thumbnail is asked for and an overlay service is given. Null when the node
    /// has no preview.
    /// </summary>
    public static async Task<string?> GetNodePreviewImagePath(this IInputNode node, IBitmapService bitmapService, bool thumbnail,
        IFileList? fileList = null, ITempFileManager? tempFileManager = null, IFileLoader? loader = null,
        IPlayButtonOverlayService? playButtonOverlayService = null)
    {
        if (node is FileInputNode { FilePath: { } filePath } && new FileInfo(filePath).Extension.IsImageExtension())
        {
            return filePath;
        }

        var preview = await bitmapService.GetPreviewImage(node, CancellationToken.None).ConfigureAwait(false);
        if (preview is null)
        {
            return null;
        }

        tempFileManager ??= Lib.Locator.GetRequiredService<ITempFileManager>();
        var file = new FileInfo(Path.ChangeExtension(new DirectoryInfo(tempFileManager.GetTempDirectory()).NewRandomFile().FullName, ".png"));
        preview.Save(file);

        return thumbnail && playButtonOverlayService is not null
            ? playButtonOverlayService.AddPlayButtonOverlay(file.FullName)
            : file.FullName;
    }
}
