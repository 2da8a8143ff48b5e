using ClosedXML.Excel;

namespace INPUT.Excel;

public sealed partial class FinalWorksheetWriter {
	/// <summary>
	/// Writes one value into the cell at <paramref name="address"/> (e.g. "B7") with its font weight,
	/// alignment and optional font and fill colours.
	/// </summary>
	private static void WriteValueToCell(IXLWorksheet worksheet, string address, XLCellValue value, bool bold, XLAlignmentHorizontalValues alignment, XLColor? fontColor = null, XLColor? backgroundColor = null) {
		IXLCell cell = worksheet.Cell(address);
		cell.Value = value;
		cell.Style.Font.Bold = bold;
		cell.Style.Alignment.Horizontal = alignment;
		if (fontColor is not null)
			cell.Style.Font.FontColor = fontColor;
		if (backgroundColor is not null)
			cell.Style.Fill.BackgroundColor = backgroundColor;
	}
}
