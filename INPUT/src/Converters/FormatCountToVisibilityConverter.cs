using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    [ValueConversion(typeof(Visibility), typeof(int))]
    public partial class FormatCountToVisibilityConverter : MarkupValueConverter
    {
        /// <summary>
        /// Visible when there is more than one format.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is int count && count > 1 ? Visibility.Visible : Visibility.Collapsed;
    }
}
