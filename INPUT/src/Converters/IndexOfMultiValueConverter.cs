/*
 * Shows an item's one-based position in a list as text.
 */
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    public class IndexOfMultiValueConverter : MarkupMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is not [var value, IList list, ..])
                return Binding.DoNothing;

            var index = list.IndexOf(value);
            // A value absent from the list gives an empty string; the first item shows as "1",
            // formatted with invariant digits.
            if (index < 0)
                return "";

            var id = index + 1;
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
