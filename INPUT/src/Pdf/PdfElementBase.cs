/*
 * Lets a plain string be used as an element by converting it to a text element.
 */
namespace INPUT.Pdf;

public class PdfElementBase
{
    public static implicit operator PdfElementBase(string text) => (PdfTextElement)text;
}
