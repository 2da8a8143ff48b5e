using System.IO;
using Windows.Data.Pdf;
using Windows.Storage.Streams;

namespace INPUT.Pdf;

public static class PdfHelper
{
    #region Methods

    /// <remarks>
    /// This is the preferred way to avoid issues with thrown Exceptions in the <see cref="System.Windows.Media.Imaging.BitmapImage"/> due to bad cancellation logic and reading in streams.
    /// </remarks>
    /// <summary>
    /// Converts a specified page of a PDF document into a bitmap image asynchronously.
    /// </summary>
    /// <param name="document">The PDF document from which to render the page.</param>
    /// <param name="pageIndex">The index of the page to render.</param>
    /// <param name="width">The target width of the rendered bitmap; if null, it is derived from the height or defaults to 600.</param>
    /// <param name="height">The target height of the rendered bitmap; if null, it is derived from the width.</param>
    /// <returns>A task that represents the asynchronous operation and contains the rendered bitmap image.</returns>
    public static async Task<System.Windows.Media.Imaging.BitmapImage> PdfBytesToBitmapAsync(Windows.Data.Pdf.PdfDocument document, uint pageIndex, uint? width = null, uint? height = null)
    {
        using Windows.Data.Pdf.PdfPage page = document.GetPage(pageIndex);

        using MemoryStream stream = new();

        // With no size given, width falls back to 600 and height is then derived below.
        if (width == null && (height == null))
            width = 600u;

        // Height keeps the page aspect ratio, e.g. a 612x792 page at width 600 gives height 776
        // (truncated).
        if (width != null && (height == null))
            height = (uint)(page.Size.Height * ((double)width / page.Size.Width));

        // Only reached when height alone was given; width scales by the same ratio.
        if (height != null && (width == null))
            width = (uint)(page.Size.Width * ((double)height / (double)page.Size.Height));

        // Both dimensions are set by this point, since each null case above fills the missing one.
        await page.RenderToStreamAsync(stream.AsRandomAccessStream(), new PdfPageRenderOptions
        {
            DestinationWidth = width!.Value,
            DestinationHeight = height!.Value
        });

        stream.Position = 0;

        System.Windows.Media.Imaging.BitmapImage bitmap = new();
        bitmap.BeginInit();
        // OnLoad decodes the whole stream during EndInit, so the bitmap no longer needs the stream
        // after the using block disposes it.
        bitmap.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
        bitmap.StreamSource = stream;
        bitmap.EndInit();

        // Freezing makes the bitmap usable from threads other than the one that created it, such
        // as the UI thread after the await.
        bitmap.Freeze();

        return bitmap;
    }

    #endregion
}
