/*
 * Turns an input node's preview image into an image for a narrative report. The constructor fixes
 * an id, builds the caption from node metadata and creates the video asset record. Initialize must
 * then be awaited: it fetches the preview path, re-saves the image as a JPEG in the temp directory
 * and loads that copy into a WPF Image. Image and FilePath stay null until Initialize finishes,
 * and ImageWidth and ImageHeight stay zero until then.
 */
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.ReportAssets;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.Utilities;
using Telerik.Windows.Documents.Layout;
using Image = System.Windows.Controls.Image;
using Size = System.Windows.Size;

namespace INPUT.Models;

public class NarrativeReportToolViewModelDropImage
{
    /// <summary>
    /// Limit in pixels for the longer side when the image size is not the default.
    /// </summary>
    private const double SmallImageSize = 352;
    private readonly IBitmapService _BitmapService;
    private readonly IPlayButtonOverlayService _PlayButtonOverlayService;
    private readonly bool _ImageSizeIsDefault;
    private readonly ITempFileManager _TempFileManager;

    public NarrativeReportToolViewModelDropImage(
        IInputNode node,
        IBitmapService bitmapService,
        bool imageSizeIsDefault,
        IPlayButtonOverlayService playButtonOverlayService,
        ITempFileManager? tempFileManager = null,
        string? id = null)
    {
        Node = node;
        _BitmapService = bitmapService;
        _PlayButtonOverlayService = playButtonOverlayService ?? throw new ArgumentNullException(nameof(playButtonOverlayService));
        _ImageSizeIsDefault = imageSizeIsDefault;
        // Falls back to the service locator when no temp file manager is passed in.
        _TempFileManager = tempFileManager ?? Locator.GetRequiredService<ITempFileManager>();
        Id = id;
        // A null or empty id is replaced with a new GUID, so VideoAsset always receives a
        // non-empty Id.
        if (string.IsNullOrEmpty(id))
        {
            Id = Guid.NewGuid().ToString();
        }

        // The caption is read once here, so later metadata changes do not update it.
        Caption = GetCaption();
        VideoAsset = new ImageVideoAssets
        {
            Id = Id,
            InputNode = Node,
        };
    }

    public async Task Initialize()
    {
        var filePath = await GetFilePath().ConfigureAwait(true);
        FilePath = filePath;

        using var bitmap = new Bitmap(FilePath);

        var file = new FileInfo(FilePath);
        // For example, "photo.png" becomes "photo.jpg", which is then placed in the temp
        // directory.
        var name = file.Name.Replace(file.Extension, ".jpg", StringComparison.OrdinalIgnoreCase);
        var tempFilePath = Path.Combine(_TempFileManager.GetTempDirectory(), name);
        // From here on, FilePath points at the temp JPEG and not at the original preview image.
        FilePath = tempFilePath;
        bitmap.SaveJpeg(tempFilePath, 50);

        // the image needs to be a stream because for some reason we can't pass image dimensions when passing a file path
        using var stream = File.OpenRead(FilePath);
        // The extension passed on is always ".jpg" at this point.
        SetBitmapData(stream, Path.GetExtension(FilePath));

        if (Node is BaseInputNode baseNode)
        {
            Image.Tag = baseNode.Id;
        }
    }

    private async Task<string> GetFilePath()
    {
        // A thumbnail is requested unless the node's output type is an image.
        return await Node.GetNodePreviewImagePath(_BitmapService, thumbnail: Node.OutputTypes != INPUT.Lib.NodeData.NodeDataTypes.Image, playButtonOverlayService: _PlayButtonOverlayService).ConfigureAwait(false);
    }

    private void SetBitmapData(Stream imageStream, string extension)
    {
        var imageSource = new BitmapImage();
        imageSource.BeginInit();

        imageSource.SetSourceEx(imageStream, ref extension);

        imageSource.EndInit();

        Image = new System.Windows.Controls.Image { Source = imageSource };
        ImageWidth = imageSource.PixelWidth;
        ImageHeight = imageSource.PixelHeight;

        // Example: an 800x600 image gives a ratio of 0.44, so it becomes 352x264. A square image
        // is never scaled, because both comparisons are strict.
        if (!_ImageSizeIsDefault)
        {
            if (ImageWidth > ImageHeight && ImageWidth > SmallImageSize)
            {
                var ratio = SmallImageSize / ImageWidth;
                ImageHeight *= ratio;
                ImageWidth = SmallImageSize;
            }
            else if (ImageHeight > ImageWidth && ImageHeight > SmallImageSize)
            {
                var ratio = SmallImageSize / ImageHeight;
                ImageHeight = SmallImageSize;
                ImageWidth *= ratio;
            }
        }

        // Only the render size changes, and the bitmap's pixel data keeps its full size.
        Image.RenderSize = new Size(ImageWidth, ImageHeight);
    }

    public IInputNode Node { get; }
    public string Caption { get; }
    public bool HasCaption => !string.IsNullOrWhiteSpace(Caption);
    public string? FilePath { get; private set; }
    public ImageVideoAssets VideoAsset { get; }
    public string? Id { get; set; }
    public double ImageWidth { get; private set; }
    public double ImageHeight { get; private set; }
    public System.Windows.Controls.Image? Image { get; set; }

    private string GetCaption()
    {
        var captionText = new StringBuilder();
        if (Node is BaseInputNode inputNode)
        {
            // Each registered key's value goes on its own line. When there are no keys, a single
            // narrative text is used instead. Nodes that are not a BaseInputNode get an empty
            // caption.
            var registeredReportKeys = inputNode.NodeMetadata.GetDefaultNarrativeReportKeys();
            if (registeredReportKeys is not null)
            {
                foreach (var key in registeredReportKeys)
                {
                    captionText.AppendLine(inputNode.NodeMetadata.Get<string>(key));
                }
            }
            else
            {
                captionText.Append(inputNode.NodeMetadata.GetNarrativeReportText());
            }
        }

        return captionText.ToString();
    }
}
