/*
 * Wraps an iTextSharp document and writer around a caller's stream and converts the library's own
 * element tree into iText elements. Construction opens the document, so callers can add content
 * straight away, and disposing closes it. Public elements pass through AsElement, which picks a
 * Convert overload by runtime type and recurses for nested tables and lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using INPUT.Lib.Utilities;

namespace INPUT.Pdf;

public sealed partial class PdfExportManager : Disposable
{
	/// <summary>
	/// Registers code-page encodings once per process, before any instance uses the encoding
	/// machinery.
	/// </summary>
	static PdfExportManager()
	{
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
	}

	/// <summary>
	/// Page width divided by the background image's pixel width, times 75; for example, 595 / 1190
	/// * 75 = 37.5 points.
	/// </summary>
	public double ImageFrameWidthPoints => Document.PageSize.Width / Properties.Images.PDF_Background.Width * 75;
	public Document Document { get; }
	PdfWriter PdfWriter { get; }
	readonly Dictionary<PdfFontStyle, FontSelector> _Fonts = BuildFonts();

	public PdfExportManager(Stream stream)
		: this(new(), stream)
	{
	}

	public PdfExportManager(PdfDocumentConfiguration configuration, Stream stream)
	{
		ArgumentNullException.ThrowIfNull(stream);

		(float left, float top, float right, float bottom) = configuration.Margin;
		// The margin tuple is ordered left, top, right, bottom, but the Document constructor takes
		// left, right, top, bottom.
		Document = new Document(PageSize.A4, left, right, top, bottom);

		// The writer and page event must be attached before Open so every page, including the
		// first, gets the background stamp.
		PdfWriter = PdfWriter.GetInstance(Document, stream);
		PdfWriter.PageEvent = new Services.PdfBackgroundImageStamper(configuration);

		Document.Open();
	}

	protected override void Dispose(bool disposing)
	{
		if (!disposing)
		{
			return;
		}

		// The document is closed before the writer so pending content is flushed into the stream.
		Document.Close();
		PdfWriter.Close();
	}

	public void AddSeparator()
	{
		// Four stacked rows: a 13-point blank spacer, two 1.5-point cells that keep their side and
		// shared inner borders to draw a thin 3-point bar, then another spacer.
		PdfPTable table = new(1) { WidthPercentage = 100 };
		table.AddCell(new PdfPCell { FixedHeight = 13, Border = 0 });
		table.AddCell(new PdfPCell { FixedHeight = 1.5f, BorderWidthTop = 0 });
		table.AddCell(new PdfPCell { FixedHeight = 1.5f, BorderWidthBottom = 0 });
		table.AddCell(new PdfPCell { FixedHeight = 13, Border = 0 });
		Document.Add(table);
	}

	public void Add(PdfElementBase element)
	{
		ArgumentNullException.ThrowIfNull(element);

		IElement iText = AsElement(element);
		Document.Add(iText);
	}

	/// <summary>
	/// Dynamic dispatch chooses the Convert overload from the element's runtime type.
	/// </summary>
	IElement AsElement(PdfElementBase element)
		=> Convert((dynamic)element) as IElement ?? throw new ArgumentException("Element type not valid or supported", nameof(element));

	PdfPTable Convert(PdfTable table)
	{
		// The column widths act as relative proportions across WidthPercentage of the available
		// width.
		PdfPTable t = new(table.ColumnWidths.ToArray())
		{
			WidthPercentage = table.WidthPercentage,
			SpacingBefore = table.SpacingBefore,
			SpacingAfter = table.SpacingAfter,
			KeepTogether = table.KeepTogether
		};
		t.DefaultCell.BorderWidth = 0;

		foreach (PdfTableCell cell in table.Cells)
		{
			IElement element = AsElement(cell.Element);
			Phrase? phrase = element as Phrase;

			var pdfCell = (phrase is not null) ? new PdfPCell(phrase) : element switch
			{
				PdfPTable inner => new PdfPCell(inner),
				Image image => new PdfPCell(image, true),
				_ => new PdfPCell()
			};

			pdfCell.Colspan = cell.ColumnSpan;
			pdfCell.Border = table.BorderThickness;
			pdfCell.Padding = cell.Padding;
			// This overrides the bottom padding set on the line above.
			pdfCell.PaddingBottom = 8;
			t.AddCell(pdfCell);
		}

		// Pads a partly filled last row so that iText does not drop it.
		t.CompleteRow();

		return t;
	}

	Phrase Convert(PdfTextElement text)
	{
		Phrase phrase = new();

		foreach (PdfTextRun inline in text.Inlines)
		{
			// The FontSelector breaks each run into chunks, choosing a font that can render each
			// character.
			FontSelector selector = _Fonts[inline.Style];
			phrase.AddRange(selector.Process(inline.Text));
		}

		return phrase;
	}

	Image Convert(PdfImage image) => iTextSharp.text.Image.GetInstance(ToArray(image.Bitmap));

	List Convert(PdfListElement list)
	{
		// Ordered lists get 16 extra points of symbol indent to leave room for their numbers.
		List l = new(list.Ordered, list.Indentation + (list.Ordered ? 16 : 0));

		l.SetListSymbol("\u2022");
		l.IndentationLeft = list.Indentation;

		foreach (PdfElementBase element in list.Items)
		{
			IElement iText = AsElement(element);
			// Phrases become list items and nested lists are added as sub-lists; any other element
			// is skipped.
			switch (iText)
			{
				case Phrase phrase:
					l.Add(new ListItem(phrase));
					continue;

				case List subList:
					l.Add(subList);
					continue;
			}
		}

		return l;
	}

	public void NewPage() => Document.NewPage();
	/// <summary>
	/// Returns the current y position in points, measured up from the page bottom, without forcing
	/// a line break.
	/// </summary>
	public float GetVerticalPosition() => PdfWriter.GetVerticalPosition(false);

	internal static IEnumerable<string> EnumerateSystemFontNames()
	{
		var fontPath = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);

		yield return Path.Combine(fontPath, "arial.ttf");
		yield return Path.Combine(fontPath, "arialbd.ttf");
	}

	internal static byte[] ToArray(ReadOnlyMemory<byte> memory)
	{
		// Reuses the backing array only when it is exactly the memory's span; a 50-byte slice of a
		// 100-byte array is copied.
		if (MemoryMarshal.TryGetArray(memory, out ArraySegment<byte> raw) && raw.Array is { } bytes && bytes.Length == memory.Length)
		{
			return bytes;
		}

		return memory.ToArray();
	}
}
