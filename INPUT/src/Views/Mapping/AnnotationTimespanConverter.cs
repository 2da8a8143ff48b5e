/*
 * Multi-binding converter that turns a project date range and two frames into localized text
 * showing an annotation's start and end times. Each time is the project start plus that frame's
 * adjusted time position, read as seconds. Both times are filled into the localized format string,
 * and any input the converter cannot use gives an empty string.
 */
using INPUT.Lib.Models.Framing;
using INPUT.Properties;
using INPUT.ViewModels.Mapping.ProjectMap;
using System.Globalization;
using System.Windows.Data;

namespace INPUT.Views.Mapping;

public class AnnotationTimespanConverter : IMultiValueConverter
{
    private static ILocalizer Localizer { get; } = Lib.Locator.GetRequiredService<ILocalizer>();

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // The values must come in this order: date range, start frame, end frame. A different
        // count, a wrong type or a frame with no adjusted time falls through to the empty string.
        if (values != null && values.Length == 3 && values[0] is DateRange projectDateRange && 
            values[1] is Frame startFrame && startFrame.AdjustedTimePosition is double startTimeFrame &&
            values[2] is Frame endFrame && endFrame.AdjustedTimePosition is double endTimeFrame)
        {
            var projectStartTime = projectDateRange.Start;
            // For example, a start frame at 90.5 gives the project start plus 1 minute 30.5
            // seconds.
            var startTime = projectStartTime.AddSeconds(startTimeFrame);
            var endTime = projectStartTime.AddSeconds(endTimeFrame);
            // Invariant culture keeps the timestamp pattern from following the user's regional
            // settings, while the surrounding text still comes from the localizer.
            return string.Format(CultureInfo.InvariantCulture, Localizer.GetString(LocalizationKey.ProjectMap_AnnotationTimeFrame), startTime.ToString(@"yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString(@"yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        }

        return string.Empty;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
