using System.Globalization;
using System.Windows.Data;

namespace INPUT.Views.Mapping.ProjectMap;

public partial class DurationDateRangeConverter : IValueConverter
{
    /// <summary>
    /// A date range becomes the length of its span; anything else becomes a zero duration.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is INPUT.ViewModels.Mapping.ProjectMap.DateRange range ? range.Duration : TimeSpan.Zero;

    /// <summary>
    /// Converting back is not supported, so bind only from source to target.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
