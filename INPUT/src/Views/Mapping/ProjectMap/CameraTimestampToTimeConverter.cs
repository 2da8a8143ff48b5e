using System;
using System.Windows.Data;
using INPUT.ViewModels.Mapping.ProjectMap;

namespace INPUT.Views.Mapping.ProjectMap;

public class CameraTimestampToTimeConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // the camera timestamp and the DateRange are passed as the 2 values
        if (values?.Length != 2) return 0d;
        // Any mismatch yields 0 seconds rather than an error, so a missing binding value shows the
        // start of the video.
        if (values[0] is not DateTime cameraTimestamp) return 0d;
        if (values[1] is not DateRange dateRange) return 0d;

        // gives the camera's time _within_ the video
        var timeInVideo = cameraTimestamp - dateRange.Start;
        // A timestamp before the range start gives negative seconds; e.g. 10:00:05 against a
        // 10:00:00 start gives 5.
        return timeInVideo.TotalSeconds;
    }

    object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
        // One-way only: seconds cannot be turned back into a timestamp and range.
        throw new NotSupportedException();
    }
}
