/*
 * Adapts bound images for Telerik imaging: a WPF BitmapSource is wrapped in a new RadBitmap, an
 * existing RadBitmap passes through as is, and any other value, null included, yields
 * DependencyProperty.UnsetValue.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging;

namespace INPUT.Converters
{
    #region Imaging

    public class RadBitmapConverter : MarkupValueConverter
    {
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is BitmapSource bitmapSource)
            {
                return new RadBitmap(bitmapSource);
            }
            else if (value is RadBitmap radBitmap)
            {
                return radBitmap;
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
        }
    }

    #endregion Imaging
}
