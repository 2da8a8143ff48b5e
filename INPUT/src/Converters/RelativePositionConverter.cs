/*
 * Gives the position of one element relative to another, for bindings that pass the reference
 * element first and the measured element second; any values after those two are ignored.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    #region Contextual

    internal class RelativePositionConverter : MarkupMultiValueConverter
    {
        #region Methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is not null && values.Length >= 2 && values[0] is UIElement relativeTo && values[1] is UIElement element)
            {
                // The origin Point is the element's top-left corner, so the result is that corner
                // in relativeTo's coordinates.
                return element.TranslatePoint(new Point(), relativeTo);
            }

            return Binding.DoNothing;
        }

        #endregion Methods
    }

    #endregion Contextual
}
