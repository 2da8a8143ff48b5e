/*
 * Scales a frame's elapsed time into a horizontal position for WPF multi-bindings.
 */
using System.Globalization;
using System.Windows.Data;

namespace INPUT.Views.Mapping.ProjectMap;

public class AnimationFramePositionConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Five values needed; bad types or non-positive duration return 0, avoiding division by
        // zero.
        if (values is not null &&
            values.Length is 5 &&
            values[0] is double originalWidth &&
            values[1] is double duration &&
            duration > 0d &&
            values[2] is double currentWidth &&
            values[3] is DateTime start &&
            values[4] is DateTime current)
        {
            var offset = start - current;

            // currentWidth counts as seconds: start 2s before current, currentWidth 5, duration
            // 10, originalWidth 200 gives 3/10×200 = 60.
            var newPosition = offset.Add(TimeSpan.FromSeconds(currentWidth));

            return originalWidth * (newPosition.TotalSeconds / duration);
        }

        return 0;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
