/*
 * Maps a value inside a numeric range to a percentage, taking three bound values in the order
 * minimum, maximum, current; any other count yields UnsetValue.
 */
using System.Globalization;
using System.Windows;

namespace INPUT.Converters
{
    #region Mathematics

    public class RangeToPercentageConverter : MarkupMultiValueConverter
    {
        #region Constructors

        public RangeToPercentageConverter() { }

        #endregion Constructors

        #region Methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is null || values.Length != 3)
            {
                return DependencyProperty.UnsetValue;
            }

            double[] convertedValues = values.Select(System.Convert.ToDouble).ToArray();

            double minimum = convertedValues[0];
            double maximum = convertedValues[1];
            double currentValue = convertedValues[2];

            return ((currentValue - minimum) / (maximum - minimum)) * 100;
        }

        #endregion Methods
    }

    #endregion Mathematics
}
