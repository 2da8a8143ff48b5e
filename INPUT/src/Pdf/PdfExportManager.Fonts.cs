using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace INPUT.Pdf;

public sealed partial class PdfExportManager
{
	/// <summary>
	/// One font selector per text style: the system's Arial (bold styles use its bold face) when the
	/// file exists, then the built-in Helvetica for any glyph it lacks.
	/// </summary>
	static Dictionary<PdfFontStyle, FontSelector> BuildFonts()
	{
		string[] files = [.. EnumerateSystemFontNames()];

		FontSelector Selector(float size, bool bold, BaseColor color)
		{
			FontSelector selector = new();
			string file = bold ? files[1] : files[0];
			if (File.Exists(file))
				selector.AddFont(new Font(BaseFont.CreateFont(file, BaseFont.IDENTITY_H, BaseFont.EMBEDDED), size, Font.NORMAL, color));
			selector.AddFont(new Font(Font.HELVETICA, size, bold ? Font.BOLD : Font.NORMAL, color));
			return selector;
		}

		BaseColor black = new(0, 0, 0);
		return new()
		{
			[PdfFontStyle.Body] = Selector(10, false, black),
			[PdfFontStyle.Body2] = Selector(9, false, black),
			[PdfFontStyle.Secondary] = Selector(9, false, new BaseColor(128, 128, 128)),
			[PdfFontStyle.Label] = Selector(10, true, black),
			[PdfFontStyle.Title] = Selector(18, true, black),
			[PdfFontStyle.Subtitle] = Selector(14, true, black),
		};
	}
}
