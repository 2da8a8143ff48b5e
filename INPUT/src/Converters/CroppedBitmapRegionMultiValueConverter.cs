/*
 * Crops a bound bitmap to a bound Rect, taking the two in either order. It clamps the rectangle to
 * the bitmap's pixel bounds and gives null when no area is left.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
using INPUT.Lib.Extensions;

namespace INPUT.Converters
{
    public class CroppedBitmapRegionMultiValueConverter : MarkupMultiValueConverter
    {
        public override object? Convert(object?[]? values, Type? targetType, object? parameter, CultureInfo? culture)
        {
            // The local IsValid fills these in, so that it both checks the input and builds the
            // crop before the final expression chooses between result and null.
            int x = default;
            int y = default;
            int w = default;
            int h = default;
            CroppedBitmap result = default!;

            bool IsValid()
            {
                if (values is not { Length: 2 })
                    return false;

                var bitmap = values.OfType<BitmapSource>().FirstOrDefault();
                if (bitmap is null)
                    return false;

                // With no Rect among the values this is default(Rect), which has zero width and
                // height and so fails the size check below.
                var block = values.OfType<Rect>().FirstOrDefault();

                // Each edge is rounded with Math.Round, where 2.5 goes to 2, and then clamped to
                // the image. On a 100-pixel-wide bitmap, X 90.4 and Width 20 give x 90 and w 10,
                // because width is limited to PixelWidth - x.
                x = (int)Math.Round(block.X).Clamp(0, bitmap.PixelWidth);
                y = (int)Math.Round(block.Y).Clamp(0, bitmap.PixelHeight);
                w = (int)Math.Round(block.Width).Clamp(0, bitmap.PixelWidth - x);
                h = (int)Math.Round(block.Height).Clamp(0, bitmap.PixelHeight - y);

                // A rectangle wholly outside the image, or one with no area, ends here, so
                // CroppedBitmap is only built with a non-empty region.
                if (w <= 0 || h <= 0)
                    return false;

                result = new CroppedBitmap(bitmap, new Int32Rect(x, y, w, h));

                return true;
            }

            return IsValid() ? result : null;
        }
    }
}
