using System.Windows.Data;

namespace INPUT.Converters
{
    #region Mathematics

    internal partial class RoundDoubleConverter : IValueConverter
    {
        /// <summary>
        /// Rounds to whole numbers, or to the number of digits given by the parameter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is double d ? Math.Round(d, parameter is null ? 0 : System.Convert.ToInt32(parameter, culture)) : value;

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            Convert(value, targetType, parameter, culture);
    }

    #endregion Mathematics
}
