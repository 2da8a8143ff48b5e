using System.Globalization;
using System.Windows.Data;

namespace INPUT.Views.Mapping.ProjectMap;

public partial class DateRangeTotalSecondsConverter : IValueConverter
{
    /// <summary>
    /// A date range becomes the length of its span in seconds; anything else becomes 0.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is INPUT.ViewModels.Mapping.ProjectMap.DateRange range ? range.Duration.TotalSeconds : 0d;

    /// <summary>
    /// Conversion back to a date range is not supported; this binding must stay one-way.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
