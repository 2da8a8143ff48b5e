/*
 * Bundles four measurements from a PDF export into one immutable positional record.
 */
namespace INPUT.Pdf;

public record PdfExportResult(float LastPdfYPostion, float MaxSignatureWidth, float MaxSignatureHeight, double ImageFrameWidthPoints);
