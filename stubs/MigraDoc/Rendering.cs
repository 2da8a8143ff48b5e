// Stand-in for MigraDoc's PDF renderer (not served here): a small layout with PDFsharp. Each section starts a page;
// paragraphs and table rows flow down the page (a new page when full), images scale to their set size, footer text
// frames are drawn at their page position. Embedded files are attached to the PDF.
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace MigraDoc.Rendering
{
    public class PdfDocumentRenderer
    {
        private XGraphics? _Graphics;
        private PdfPage? _Page;
        private Section? _Section;
        private double _Y;

        public Document? Document { get; set; }

        public PdfDocument PdfDocument { get; } = new();

        public void RenderDocument()
        {
            var document = Document ?? throw new InvalidOperationException("No document to render.");
            foreach (var section in document.Sections)
            {
                _Section = section;
                NewPage();
                foreach (var element in section.Elements)
                {
                    switch (element)
                    {
                        case Paragraph p:
                            DrawParagraph(p, section.PageSetup.LeftMargin, ContentWidth);
                            break;
                        case Table t:
                            DrawTable(t);
                            break;
                    }
                }

                EndPage();
            }

            foreach (var (name, path) in document.EmbeddedFiles)
            {
                using var stream = File.OpenRead(path);
                PdfDocument.AddEmbeddedFile(name, stream);
            }
        }

        private double ContentWidth => _Section!.PageSetup.PageWidth - _Section.PageSetup.LeftMargin - _Section.PageSetup.RightMargin;

        private void NewPage()
        {
            EndPage();
            var setup = _Section!.PageSetup;
            _Page = PdfDocument.AddPage();
            var (w, h) = setup.Orientation == Orientation.Landscape && setup.PageWidth < setup.PageHeight
                ? (setup.PageHeight, setup.PageWidth)
                : (setup.PageWidth, setup.PageHeight);
            _Page.Width = XUnit.FromPoint(w);
            _Page.Height = XUnit.FromPoint(h);
            _Graphics = XGraphics.FromPdfPage(_Page);
            _Y = setup.TopMargin;
        }

        /// <summary>
        /// Only text frames of the primary footer are drawn. Headers and footer paragraphs are
        /// skipped, which MigraDoc's renderer does draw.
        /// </summary>
        private void EndPage()
        {
            if (_Graphics == null) return;
            foreach (var frame in _Section!.Footers.Primary.Elements.OfType<TextFrame>())
            {
            var y = frame.RelativeVertical == RelativeVertical.Page ? frame.Top.Point : _Section.PageSetup.TopMargin.Point + frame.Top.Point;
                foreach (var p in frame.Elements) y += DrawText(p, _Section.PageSetup.LeftMargin + frame.Left, y, frame.Width);
            }

            _Graphics.Dispose();
            _Graphics = null;
        }

        private void EnsureRoom(double height)
        {
            if (_Y + height > _Page!.Height.Point - _Section!.PageSetup.BottomMargin) NewPage();
        }

        private void DrawParagraph(Paragraph p, double x, double width)
        {
            _Y += p.Format.SpaceBefore;
            foreach (var image in p.Elements.OfType<Image>()) DrawImage(image, x, width);
            if (p.Elements.OfType<Text>().Any())
            {
                EnsureRoom(LineHeight(p.Format.Font));
                _Y += DrawText(p, x, _Y, width);
            }
        }

        private void DrawImage(Image image, double x, double width)
        {
            const string prefix = "base64:";
            using var xImage = image.Name.StartsWith(prefix, StringComparison.Ordinal)
                ? XImage.FromStream(new MemoryStream(Convert.FromBase64String(image.Name[prefix.Length..])))
                : XImage.FromFile(image.Name);
            var ratio = xImage.PointHeight / xImage.PointWidth;
            double w = image.Width.IsEmpty ? (image.Height.IsEmpty ? Math.Min(width, xImage.PointWidth) : image.Height / ratio) : image.Width;
            double h = image.Height.IsEmpty || image.LockAspectRatio && !image.Width.IsEmpty ? w * ratio : image.Height;
            EnsureRoom(h);
            _Graphics!.DrawImage(xImage, x, _Y, w, h);
            _Y += h;
        }

        private void DrawTable(Table table)
        {
            foreach (var row in table.Rows)
            {
                var height = row.Cells.Items.Select(c => c.Elements.Sum(p => LineHeight(Merge(row.Format.Font, p.Format.Font)))).DefaultIfEmpty(0).Max()
                             + row.TopPadding + row.BottomPadding + table.BottomPadding;
                EnsureRoom(height);
                double x = _Section!.PageSetup.LeftMargin;
                for (var i = 0; i < table.Columns.Count; i++)
                {
                    var column = table.Columns[i];
                    if (i < row.Cells.Count)
                    {
                        var cell = row.Cells[i];
                        if (cell.Format.Shading.Color is { } shade) _Graphics!.DrawRectangle(new XSolidBrush(ToX(shade)), x, _Y, column.Width, height);
                        var y = _Y + row.TopPadding;
                        foreach (var p in cell.Elements) y += DrawText(p, x + column.LeftPadding, y, column.Width - column.LeftPadding - column.RightPadding, row.Format.Font);
                    }

                    x += column.Width;
                }

                _Y += height;
            }
        }

        /// <summary>
        /// The whole paragraph goes out as one line in Arial, with no wrapping and Justify drawn
        /// left. The result is always one line height. MigraDoc breaks text into lines and
        /// justifies.
        /// </summary>
        private double DrawText(Paragraph p, double x, double y, double width, Font? inherited = null)
        {
            var font = inherited == null ? p.Format.Font : Merge(inherited, p.Format.Font);
            var text = string.Concat(p.Elements.OfType<Text>().Select(t => t.Content));
            var xFont = new XFont("Arial", font.Size, font.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
            var format = p.Format.Alignment switch
            {
                ParagraphAlignment.Center => XStringFormats.TopCenter,
                ParagraphAlignment.Right => XStringFormats.TopRight,
                _ => XStringFormats.TopLeft
            };
            _Graphics!.DrawString(text, xFont, new XSolidBrush(ToX(font.Color)), new XRect(x, y, width, LineHeight(font)), format);
            return LineHeight(font);
        }

        private static Font Merge(Font outer, Font inner) => new()
        {
            Size = inner.Size.Point != 10 ? inner.Size : outer.Size,
            Bold = inner.Bold || outer.Bold,
            Color = inner.Color.Equals(Colors.Black) ? outer.Color : inner.Color
        };

        private static double LineHeight(Font font) => font.Size * 1.2;

        private static XColor ToX(Color c) => XColor.FromArgb(c.R, c.G, c.B);
    }
}
