using System.Windows;
using iTextSharp.text;

namespace INPUT.Utilities;
/// <summary>
/// Rectangle extension methods. 
/// </summary>
public static class PointsToPixel
{
    private const int Dpi = 96;
    private const int Print = 72;
    /// <summary>
    /// Converts points to pixels.
    /// </summary>
    /// <param name="iTextSharpRect">The rectangle.</param>
    /// <returns>The rectangle's size in pixels.</returns>
    public static System.Windows.Size PointsToPixels(this Rectangle iTextSharpRect)
    {
        // 96/72 pixels per point. A 612×792 pt page gives 816×1056 px.
        float scale = 1.3333334f;

        return new System.Windows.Size(iTextSharpRect.Width * scale, iTextSharpRect.Height * scale);
    }
}
