using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    /// <summary>
    /// Converter converts a Visibility enum to an Int, targets Format.Count
    /// </summary>
    [ValueConversion(typeof(Visibility), typeof(int))]
    public class InverseFormatCountToVisibilityConverter : MarkupValueConverter
    {
        /// <summary>
        /// Collapsed when there is more than one format.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is int count && count > 1 ? Visibility.Collapsed : Visibility.Visible;
    }
}
