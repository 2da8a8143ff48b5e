/*
 * Yields Visible only when no camera match step is active and the sub image is wider or taller
 * than the reference image; otherwise it yields Hidden.
 */
using INPUT.ViewModels.Tabs.Tools;
using OpenCvSharp;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    public class ImageSizeMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values must arrive as reference Mat, sub Mat, then step, in that order; extra values
            // are ignored, and any other shape gives Hidden.
            if (values is [Mat refImg, Mat subImg, CameraMatchStep step, ..] &&
                step == CameraMatchStep.None &&
                (subImg.Width > refImg.Width ||
                subImg.Height > refImg.Height))
                return Visibility.Visible;

            return Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
