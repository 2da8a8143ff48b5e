/*
 * Computes a gradient stop offset from a frame index and a frame count, placing the stop halfway
 * between that frame's position and the next one on a 0-to-1 track. Any other input leaves the
 * target untouched.
 */
using System.Globalization;
using System.Windows.Data;

namespace INPUT.Converters
{
    #region Assistance

    public class ProgressTrackLineGradientStartConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is not null && values.Length == 2)
            {
                if (values[0] is int index)
                {
                    if (values[1] is int frameCount)
                    {
                        double positionIntervalStep = 1d / (frameCount - 1);
                        // With 5 frames the step is 0.25, so index 1 gives 0.25 + 0.125 = 0.375.
                        return (positionIntervalStep * index) + (positionIntervalStep / 2);
                    }
                }
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    #endregion Assistance
}
