/*
 * Builds a MigraDoc document of one page per image, with an optional leading table-of-contents
 * section, and renders it to a PDF file. Callers are expected to call AddTableOfContents first,
 * because it creates the table that each later AddImagePage call appends a row to. Each image page
 * decodes the item's image with SkiaSharp, picks an orientation from its shape, fits and centers
 * it inside the page, and places a caption and page number in footer text frames. Item metadata
 * collected while pages are built is written into the rendered PDF by Save.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Pdf.ImageReports.Metadata;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using SkiaSharp;
using Unit = MigraDoc.DocumentObjectModel.Unit;

namespace INPUT.Pdf.ImageReports;

public class ImageReport
{
    /// <summary>
    /// Fraction of the page width given to the logo: 0.4 of 8.5 in makes a 3.4 in wide logo.
    /// </summary>
    public const float LogoWidthPercentage = .4f;
    public ImageReport(ILogger<ImageReport> logger)
    {
        Document = new Document();
        Logger = logger;
        EmbeddedPdfMetadata = new ImageReportPdfMetadata();
    }
    private static readonly Unit _PageWidth = Unit.FromInch(8.5f);
    private static readonly Unit _PageHeight = Unit.FromInch(11);
    private static readonly Unit _HorizontalMargin = Unit.FromInch(0.2);
    private static readonly Unit _VerticalMargin = Unit.FromInch(0.5f);

    public Document Document { get; }
    public Table? TableOfContentsTable { get; private set; }
    private ILogger<ImageReport> Logger { get; }
    private ImageReportPdfMetadata EmbeddedPdfMetadata { get; }
    /// <summary>
    /// Clones the default setup so each section owns its own PageSetup, then applies letter size
    /// and the fixed margins; AddImagePage later overrides orientation and margins for image pages.
    /// </summary>
    private void PageSetup(Section section)
    {
        section.PageSetup = Document.DefaultPageSetup.Clone();
        section.PageSetup.PageHeight = _PageHeight;
        section.PageSetup.PageWidth = _PageWidth;
        section.PageSetup.TopMargin = _VerticalMargin;
        section.PageSetup.BottomMargin = _VerticalMargin;
        section.PageSetup.LeftMargin = _HorizontalMargin;
        section.PageSetup.RightMargin = _HorizontalMargin;
    }

    /// <summary>
    /// Does nothing for empty logo bytes. The height follows the bitmap's aspect ratio, so a
    /// 400x200 logo becomes 3.4 in wide and 1.7 in tall. It is re-encoded as PNG and passed inline
    /// with the "base64:" prefix instead of as a file path.
    /// </summary>
    private static async Task AddLogo(Section tableOfContentsSection, ReadOnlyMemory<byte> logoBytes)
    {
        if (logoBytes.IsEmpty)
        {
            return;
        }
        var logoWidth = tableOfContentsSection.PageSetup.PageWidth * LogoWidthPercentage;
        var logoImage = SKBitmap.Decode(logoBytes.Span);
        var logoHeightWidthRatio = (float)logoImage.Height / logoImage.Width;
        var logoHeight = logoWidth * logoHeightWidthRatio;
        var logoBase64 = await GetBase64EncodedPng(logoImage).ConfigureAwait(false);
        var tocLogo = tableOfContentsSection.AddParagraph().AddImage("base64:" + logoBase64);
        tocLogo.LockAspectRatio = true;
        tocLogo.Width = logoWidth;
        tocLogo.Height = logoHeight;
    }
    /// <summary>
    /// Usable width is the page width minus both margins: 8.5 - 0.2 - 0.2 = 8.1 in. The info header
    /// is added only when the option is set and CaseInfo is non-null.
    /// </summary>
    public async Task AddTableOfContents(ImageReportOptions options, int numberOfItems)
    {
        var section = Document.AddSection();
        PageSetup(section);
        await AddLogo(section, options.LogoBytes).ConfigureAwait(false);
        var usableWidth = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin;
        if (options.IncludeReportHeader && options.CaseInfo is { } caseInfo)
        {
            section.AddInfoHeader(caseInfo, usableWidth, numberOfItems);
        }

        // Stored so later AddImagePage calls can add rows; if this method was never called, those
        // rows are skipped.
        TableOfContentsTable = section.AddTable();
        TableOfContentsTable.AddTableRowHeader(usableWidth, options);
    }
    public async Task AddImagePage(ImageReportItemBase reportItem, ImageReportOptions options, int pageNumber)
    {
        var imageData = await reportItem.GetImageDataAsync().ConfigureAwait(false);
        var fallbackImage = SKBitmap.Decode(imageData.Span);
        var heightWidthRatio = (float)fallbackImage.Height / fallbackImage.Width;
        var section = Document.AddSection();
        PageSetup(section);
        // Images that are square or wider than tall are laid out in landscape.
        section.PageSetup.Orientation = GetDesiredOrientation(fallbackImage);
        var positioningInfo = GetPositioningInfo(section, heightWidthRatio);
        section.PageSetup.TopMargin = positioningInfo.TopMargin;
        section.PageSetup.LeftMargin = positioningInfo.HorizontalMargin;
        section.PageSetup.RightMargin = positioningInfo.HorizontalMargin;
        string? embeddedItemPath = await reportItem.GetEmbeddedItemPathAsync().ConfigureAwait(false);
        string fallbackImageBase64 = await GetBase64EncodedPng(fallbackImage).ConfigureAwait(false);
        var base64Section = section;
        // Bottom edge of the image, used to place the caption just below it.
        var imageBottom = section.PageSetup.TopMargin + positioningInfo.ImageHeight;
        var embeddedImagePath = embeddedItemPath;
        // Only one dimension is set, width for portrait and height for landscape; Unit.Empty
        // leaves the other unset, and the locked aspect ratio derives it.
        var paragraph = AddParagraphImageToSection(base64Section, fallbackImageBase64, section.PageSetup.Orientation == Orientation.Portrait ? positioningInfo.ImageWidth : Unit.Empty, section.PageSetup.Orientation == Orientation.Landscape ? positioningInfo.ImageHeight : Unit.Empty);
        // The bookmark is named by the page number.
        paragraph.AddBookmark($"{pageNumber}");
        AddCaptionFooter(section, positioningInfo.ImageWidth, imageBottom, reportItem.GetCaption(options.MetadataCategories.Select(x => x.MetadataKey)), pageNumber);
        if (options.IncludeTableOfContents is true)
        {
            AddPageToTableOfContents(reportItem, pageNumber);
        }
        // The attachment is skipped unless the option is true, a path was returned and the file
        // exists on disk.
        if (options.AddEmbeddedAttachments is true && embeddedImagePath != null && File.Exists(embeddedImagePath) is true)
        {
            FileInfo embeddedFile = new(embeddedImagePath);
            Document.AddEmbeddedFile(reportItem.EmbeddedFileName, embeddedFile.FullName);
        }
        // Metadata is registered for every page, whatever the table-of-contents and attachment
        // options are.
        EmbeddedPdfMetadata.RegisterReportItem(reportItem, options.MetadataCategories.Select(x => x.MetadataKey));
    }
    /// <summary>
    /// Encodes the bitmap as PNG into a memory stream and returns it as a base64 string for
    /// MigraDoc's inline image syntax.
    /// </summary>
    private static async Task<string> GetBase64EncodedPng(SKBitmap image)
    {
        string base64Data;
        using var encodedData = image.Encode(SKEncodedImageFormat.Png, quality: 100);
        using var imageStream = encodedData.AsStream();
        using var imageMemoryStream = new MemoryStream();
        await imageStream.CopyToAsync(imageMemoryStream).ConfigureAwait(false);
        base64Data = Convert.ToBase64String(imageMemoryStream.ToArray());
        return base64Data;
    }
    /// <summary>
    /// Rendering must happen before the metadata is applied, because it acts on the PdfDocument the
    /// renderer produces. An IOException is logged and rethrown; other exceptions propagate without
    /// logging.
    /// </summary>
    public void Save(string outputPath)
    {
        try
        {
            var printer = new PdfDocumentRenderer { Document = Document };
            printer.RenderDocument();
            EmbeddedPdfMetadata.ApplyToDocument(printer.PdfDocument);
            printer.PdfDocument.Save(outputPath);
        }
        catch (IOException e)
        {
            Logger.LogError(e, "Failed to save the image report. File is likely locked.");
            throw;
        }
    }
    private void AddPageToTableOfContents(ImageReportItemBase reportItem, int pageNumber)
    {
        if (TableOfContentsTable is null)
        {
            return;
        }
        TableOfContentsTable.AddPageToTableOfContents(reportItem, pageNumber);
    }
    /// <summary>
    /// The caption frame sits in the primary footer but is positioned relative to the page, 1 point
    /// below the image bottom, with the image's width and a height equal to the vertical margin.
    /// </summary>
    private static void AddCaptionFooter(Section section, Unit imageWidth, Unit imageBottom, string caption, int pageNumber)
    {
        var frame = section.Footers.Primary.AddTextFrame();
        frame.AddParagraph(caption).Format.Alignment = ParagraphAlignment.Left;
        frame.Height = _VerticalMargin;
        frame.Width = imageWidth;
        frame.RelativeVertical = RelativeVertical.Page;
        frame.Top = imageBottom + 1;
        AddPageNumberFooter(section, imageWidth, pageNumber);
            
    }
    /// <summary>
    /// The page number is centered in a frame whose top is 20 points above the bottom edge of the
    /// page.
    /// </summary>
    private static void AddPageNumberFooter(Section section, Unit imageWidth, int pageNumber)
    {
        var frame = section.Footers.Primary.AddTextFrame();
        frame.AddParagraph(pageNumber.ToString(CultureInfo.CurrentCulture)).Format.Alignment = ParagraphAlignment.Center;
        frame.Height = _VerticalMargin;
        frame.Width = imageWidth;
        frame.RelativeVertical = RelativeVertical.Page;
        frame.Top = section.PageSetup.PageHeight - 20;
            
    }
    /// <summary>
    /// Fits the image to the available width first and, if that makes it too tall, to the available
    /// height instead. On an 8.5x11 in page the available area is 8.1x10 in; a 1000x2000 image
    /// (ratio 2) would be 16.2 in tall, so it becomes 10 in tall and 5 in wide. Centering then
    /// gives a top of 5.5 - 5 = 0.5 in and a left of 4.25 - 2.5 = 1.75 in, and AddImagePage applies
    /// the returned values as the section's margins.
    /// </summary>
    private static ImagePositioningInfo GetPositioningInfo(Section section, float heightWidthRatio)
    {
        Unit imageWidth, imageHeight;
        Unit availableHeight = section.PageSetup.PageHeight - (2 * _VerticalMargin.Point);
        Unit availableWidth = section.PageSetup.PageWidth - (2 * _HorizontalMargin.Point);
        imageWidth = availableWidth;
        imageHeight = availableWidth * heightWidthRatio;
        if (!(imageHeight <= availableHeight))
        {
            imageHeight = availableHeight;
            imageWidth = imageHeight / heightWidthRatio;
        }
        var imageTop = section.PageSetup.PageHeight / 2 - imageHeight / 2;
        var imageLeft = section.PageSetup.PageWidth / 2 - imageWidth / 2;
        return new ImagePositioningInfo(imageWidth, imageHeight, imageLeft, imageTop);
    }
    /// <summary>
    /// Only positive sizes are applied, so passing Unit.Empty for one dimension leaves it to the
    /// locked aspect ratio.
    /// </summary>
    private static Paragraph AddParagraphImageToSection(Section section, string base64ImageData, Unit width, Unit height)
    {
        var paragraph = section.AddParagraph();
        var image = paragraph.AddImage($"base64:{base64ImageData}");
        image.LockAspectRatio = true;
        if(width > 0)
        {
            image.Width = width;
        }
        if(height > 0)
        {
            image.Height = height;
        }
        return paragraph;
    }
    private static Orientation GetDesiredOrientation(SKBitmap image)
    {
        return image.Width < image.Height ? Orientation.Portrait : Orientation.Landscape;
    }
}
