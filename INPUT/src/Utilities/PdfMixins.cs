/*
 * Adapts OpenCV colours and iTextSharp fonts for PDF output. Scalar holds blue, green and red in
 * Val0 to Val2, so the channels are reversed, and the font helpers return modified copies that
 * leave the original untouched.
 */
using iTextSharp.text;
using OpenCvSharp;

namespace INPUT.Utilities;
internal static class PdfMixins
{
    public static BaseColor ToPdfColor(this Scalar color)
        => new((int)color.Val2, (int)color.Val1, (int)color.Val0);

    public static BaseColor ToPdfForegroundColor(this Scalar color)
    {
        // Weighted brightness: yellow (0,255,255) gives about 225.7, which is at least 127.5, so
        // the text is black.
        var y = (0.299 * color.Val2) + (0.587 * color.Val1) + (0.114 * color.Val0);

        if (y >= 255 / 2.0) return new iTextSharp.text.BaseColor(0, 0, 0);

        return new iTextSharp.text.BaseColor(255, 255, 255);
    }

    public static Font Bold(this Font font)
    {
        var newFont = new Font(font);

        newFont.SetStyle(Font.BOLD);

        return newFont;
    }

    public static Font Color(this Font font, iTextSharp.text.BaseColor color)
    {
        var newFont = new Font(font)
        {
            Color = color
        };

        return newFont;
    }
}
