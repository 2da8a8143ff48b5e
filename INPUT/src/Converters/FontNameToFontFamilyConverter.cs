/*
 * Converts between a font name string and a WPF FontFamily in both directions.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace INPUT.Converters
{
    [ValueConversion(typeof(string), typeof(FontFamily))]
    public class FontNameToFontFamilyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The name isn't checked here, so any string, even an empty one, is handed to the
            // FontFamily constructor.
            if (value is string str)
                return new FontFamily(str);

            return System.Windows.Data.Binding.DoNothing;
        }

        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ToString returns the family's source text, so a name converted earlier comes back as
            // it was given.
            if (value is FontFamily family)
                return family.ToString() ?? string.Empty;

            // Values other than a FontFamily leave the source unchanged.
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
