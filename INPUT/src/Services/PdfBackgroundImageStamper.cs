/*
 * At the start of each page, paints a bitmap stretched over the whole page. On page one with a
 * non-empty Header, a separate first-page image is used, the header text is drawn at an absolute
 * position, and an empty spacer table pushes body content below it.
 */
using System;
using System.Drawing;
using System.IO;
using INPUT.Pdf;
using iTextSharp.text;
using iTextSharp.text.pdf;

using INPUT.Properties;

namespace INPUT.Services;

public class PdfBackgroundImageStamper(PdfDocumentConfiguration configuration) : PdfPageEventHelper
{
    private readonly PdfDocumentConfiguration _Configuration = configuration;
    
    /// <summary>
    /// Uses the same non-empty Header test as OnStartPage, so the first-page image and the header
    /// text appear together.
    /// </summary>
    private void StampBackground(Document document)
    {
        iTextSharp.text.Image img;
        var currentPageNumber = document.PageNumber;
        var defaultBackground = Images.PDF_Background;
        if (currentPageNumber == 1)
        {
            var header = _Configuration.Header;
            if (header != null && header.Length > 0)
            {
                defaultBackground = Images.PDF_FirstPage;
            }
        }
        
        var backgroundBitmap = defaultBackground;

        // The bitmap is saved as BMP bytes so iTextSharp can build its image from a byte array.
        using var imageStream = new MemoryStream();
        backgroundBitmap.Save(imageStream, System.Drawing.Imaging.ImageFormat.Bmp);
        img = iTextSharp.text.Image.GetInstance(imageStream.ToArray());
        // The image is anchored at the bottom-left and stretched to the page size, so the bitmap's
        // aspect ratio is not kept.
        img.SetAbsolutePosition(0, 0);
        img.ScaleAbsolute(document.PageSize.Width, document.PageSize.Height);
        document.Add(img);
    }

    public override void OnStartPage(PdfWriter writer, Document document)
    {
        ArgumentNullException.ThrowIfNull(writer);
        ArgumentNullException.ThrowIfNull(document);
        StampBackground(document);
        
        if (document.PageNumber == 1 && !String.IsNullOrEmpty(_Configuration.Header))
        {
            WriteHeader(writer, document);

            // A borderless 120-point row reserves flow space so body text starts below the
            // 100-point header cell.
            var header = new PdfPTable(1);
            header.AddCell(new PdfPCell { FixedHeight = 120, Border = 0});
            document.Add(header);
        }
        
        base.OnStartPage(writer, document);
    }

    private void WriteHeader(PdfWriter writer, Document document)
    {
        var headerFont = new iTextSharp.text.Font(
            BaseFont.CreateFont(Path.Combine(AppContext.BaseDirectory, "Fonts", "MyriadPro-Regular.otf"),
                BaseFont.WINANSI, true), 24, iTextSharp.text.Font.NORMAL, new iTextSharp.text.BaseColor(255, 255, 255));
        
        var columnText = new ColumnText(writer.DirectContent);
        var headerTable = new PdfPTable(1);
        headerTable.WidthPercentage = 100;
        
        headerTable.AddCell(new PdfPCell(new Phrase(_Configuration.Header, headerFont))
        {
            Border = 0,
            HorizontalAlignment = 1, // center horizontal
            VerticalAlignment = Element.ALIGN_MIDDLE, // center vertical
            FixedHeight = 100,
        });
        
        columnText.AddElement(headerTable);
        // The left edge is 40% of the content width (523 points gives 209.2), and the top sits 5
        // points below the page's upper edge.
        columnText.SetSimpleColumn(
            (document.Right - document.Left) * 0.4f,
            document.Top + document.TopMargin - 5,
            document.Right,
            document.Bottom
        );
        
        columnText.Go();
    }
}
