/*
 * Turns an OpenCV Mat into a WPF BitmapSource for display, converting it to 8-bit three-channel
 * first when needed. Values that are not a Mat give null.
 */
using System.Globalization;
using OpenCvSharp;
using OpenCvSharp.WpfExtensions;

namespace INPUT.Converters;

public class MatToImageSourceConverter : MarkupValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not Mat mat)
        {
            return null;
        }

        // Don't need conversion
        if (mat.Type() == MatType.CV_8UC3)
        {
            return mat.ToBitmapSource();
        }

        // Convert the Mat type
        using Mat convertedMat = new Mat();
        // The converted Mat is disposed by the using declaration once the bitmap source has been
        // built from it.
        mat.ConvertTo(convertedMat, MatType.CV_8UC3);

        return convertedMat.ToBitmapSource();
    }
}
