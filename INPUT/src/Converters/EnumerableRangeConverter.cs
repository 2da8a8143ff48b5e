using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace INPUT.Converters
{
    public partial class EnumerableRangeConverter : IValueConverter
    {
        /// <summary>
        /// Turns a count into the sequence 0 .. count - 1; the parameter, when a number, is the start.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var count = System.Convert.ToInt32(value ?? 0, culture);
            var start = parameter is null ? 0 : System.Convert.ToInt32(parameter, culture);
            return Enumerable.Range(start, Math.Max(count, 0));
        }

        /// <summary>
        /// One-way converter; write-back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
