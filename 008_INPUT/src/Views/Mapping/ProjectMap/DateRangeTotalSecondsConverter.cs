using System.Globalization;
using System.Windows.Data;

namespace INPUT.Views.Mapping.ProjectMap;

public partial class DateRangeTotalSecondsConverter : IValueConverter
{
    /// <summary>
    /// Conversion back to a date range is not supported; this binding must stay one-way.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
