/*
 * Default Helvetica fonts: 8-point grid headers, 10-point content and gray 14-point headers, each
 * replaceable via init.
 */
using iTextSharp.text;
namespace INPUT.Services;

public class PdfFontSettings
{
    public Font GridHeaderFont { get; init; } = new(Font.HELVETICA, 8f);
    public Font ContentFont { get; init; } = new(Font.HELVETICA, 10f);
    public Font HeaderFont { get; init; } = new(Font.HELVETICA, 14f) { Color = new iTextSharp.text.BaseColor(128, 128, 128) };
}
