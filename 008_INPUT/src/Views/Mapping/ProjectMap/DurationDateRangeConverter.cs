using System.Globalization;
using System.Windows.Data;

namespace INPUT.Views.Mapping.ProjectMap;

public partial class DurationDateRangeConverter : IValueConverter
{
    /// <summary>
    /// Converting back is not supported, so bind only from source to target.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
