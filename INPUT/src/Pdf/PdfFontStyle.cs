/*
 * Lists the text styles for PDF output; Body is the default.
 */
namespace INPUT.Pdf;

public enum PdfFontStyle
{
    Body,
    Body2,
    Secondary,
    Label,
    Title,
    Subtitle,
}
