/*
 * Derives layout measurements from the manager's current page position.
 */
namespace INPUT.Pdf;

public static class PdfExportManagerMixins
{
	public static PdfExportResult GetPdfExportResult(this PdfExportManager pdfExportManager)
	{
		// Assumes equal side margins: 595 - 36 * 2 = 523.
		var width = pdfExportManager.Document.PageSize.Width - pdfExportManager.Document.LeftMargin * 2;

		var top = pdfExportManager.GetVerticalPosition();
		var bottom = top - pdfExportManager.Document.BottomMargin;

		return new(top, width, bottom, pdfExportManager.ImageFrameWidthPoints);
	}
}
