/*
 * Saves a bitmap to a file, first stamping a half-transparent product-name watermark when the
 * license feature toggle enables export watermarking. The toggle check, drawing and save all run
 * in one dispatcher call, and a null bitmap returns without writing anything.
 */
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Utilities;

using Microsoft.Extensions.DependencyInjection;

using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using INPUT.Lib.Common.Licensing;

namespace INPUT.Services;

public partial class BitmapWatermarkService(IFeatureToggle featureToggle, IDispatcher dispatcher) : IBitmapWatermarkService
{
    private readonly IFeatureToggle _FeatureToggle = featureToggle ?? throw new ArgumentNullException(bvb.pvx(57769));
    private readonly IDispatcher _Dispatcher = dispatcher ?? throw new ArgumentNullException(bvb.pvx(57823));

    public async Task SaveAsync(BitmapSource bitmap, FileInfo outputFile)
    {
        if (bitmap is null)
        {
            return;
        }

        // Drawing objects and the save run through the dispatcher; ConfigureAwait(false) lets the
        // caller resume on any thread afterwards.
        await _Dispatcher.InvokeAsync(() =>
        {
            var watermarkEnabled = _FeatureToggle.IsFeatureEnabled(LicenseFeature.ExportWatermark);

            if (watermarkEnabled)
            {
                bitmap = ApplyWatermark(bitmap);
            }

            bitmap.Save(outputFile);
        }).ConfigureAwait(false);
    }

    /// <summary>
    /// Draws the product name across the middle of a copy of the image, half transparent, and returns the copy.
    /// </summary>
    private static BitmapSource ApplyWatermark(BitmapSource bitmap)
    {
        var text = new FormattedText(
            INPUT.Lib.Utilities.AssemblyEx.GetAssemblyTitle(),
            CultureInfo.CurrentCulture,
            FlowDirection.LeftToRight,
            new Typeface("Segoe UI"),
            Math.Max(12d, bitmap.PixelWidth / 12d),
            new SolidColorBrush(Color.FromArgb(128, 255, 255, 255)),
            1d);

        var visual = new DrawingVisual();
        using (var context = visual.RenderOpen())
        {
            context.DrawImage(bitmap, new Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight));
            // Centers the text: a 400-wide text on a 1920-wide image starts at x = 760.
            context.DrawText(text, new Point((bitmap.PixelWidth - text.Width) / 2, (bitmap.PixelHeight - text.Height) / 2));
        }

        // At 96 DPI one device-independent unit is one pixel, matching the pixel-sized rectangles
        // used while drawing.
        var result = new RenderTargetBitmap(bitmap.PixelWidth, bitmap.PixelHeight, 96d, 96d, PixelFormats.Pbgra32);
        result.Render(visual);
        return result;
    }
}
