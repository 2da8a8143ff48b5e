/*
 * Gives a Rect at the origin, sized to a Mat or an ImageSource.
 */
using OpenCvSharp;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Rect = System.Windows.Rect;

namespace INPUT.Converters
{
    public class ImageToRectConverter : MarkupValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Mat mat)
                return new Rect(0, 0, mat.Width, mat.Height);

            if (value is ImageSource source)
                return new Rect(0, 0, source.Width, source.Height);

            // Other values, including null, leave the target unchanged; Mat sizes are pixels,
            // while ImageSource sizes are device-independent units.
            return Binding.DoNothing;
        }
    }
}
