/*
 * Turns a FontFamily into a FontFamilyInfo built from it with a null second argument, and passes a
 * FontFamilyInfo back to the source as it is.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Media;
using Telerik.Windows.Documents.Layout;

namespace INPUT.Converters
{
    [ValueConversion(typeof(FontFamily), typeof(FontFamilyInfo))]
    public class FontFamilyToFontFamilyInfoConverter : MarkupValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is FontFamily family)
                return new FontFamilyInfo(family, null);

            // Other values leave the target unchanged instead of clearing it.
            return System.Windows.Data.Binding.DoNothing;
        }
        public override object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This returns the FontFamilyInfo itself rather than a FontFamily, so the bound source
            // property has to accept that type. Anything else leaves the source untouched.
            if (value is FontFamilyInfo info)
                return info;

            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
