using INPUT.Converters;
using System.Globalization;
using System.Windows;

namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>
/// Takes in the <see cref="double"/> ActualWidth of the content panel and the lower and upper end value of the 
/// nicelist (timeline.MinimumAnimationSecondsReceived and timeline.MaximumAnimationSecondsReceived respectively) to
/// return the width of the timeline content. 
/// </summary>
public class TimelineContentOffsetMultiConverter : TimelineContentWidthMultiConverter
{
}

/// <summary>
/// Takes in the <see cref="double"/> ActualWidth of the content panel and the lower and upper end value of the 
/// nicelist (timeline.MinimumAnimationSecondsReceived and timeline.MaximumAnimationSecondsReceived respectively) to
/// return the width of the timeline content. 
/// </summary>
public class TimelineContentWidthMultiConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) 
    {
        if (values?.Length == 3 &&
            values[0] is double actualWidth &&
            values[1] is double noUnitLower &&
            values[2] is double noUnitUpper)
        {
            // Widens the panel so the visible range fills it, e.g. width 400 with range 0 to 50
            // gives 800.
            var result = actualWidth * (1d / ((noUnitUpper - noUnitLower) / 100d));

            // Equal bounds divide by zero, so NaN or infinity collapses to zero width.
            return double.IsNaN(result) || double.IsInfinity(result) ? 0 : result;
        }

        // Any wrong count or non-double input also yields zero.
        return (double)0;
    }
}
