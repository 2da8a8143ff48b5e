using System.Windows.Data;

namespace INPUT.Views.Mapping.ProjectMap;

public partial class StartTimeDateRangeConverter : IValueConverter
{
    /// <summary>
    /// A date range becomes its start time; anything else leaves the target unset.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => value is INPUT.ViewModels.Mapping.ProjectMap.DateRange range ? range.Start : System.Windows.DependencyProperty.UnsetValue;

    /// <summary>
    /// A start time alone does not make a date range, so this binding must stay one-way.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
