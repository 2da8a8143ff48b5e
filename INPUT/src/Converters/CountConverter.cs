/*
 * Gives the number of items in a bound value as an int.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace INPUT.Converters
{
    public partial class CountConverter : IValueConverter
    {
        /// <summary>
        /// An ICollection's Count is read directly, while other sequences are enumerated in full. A
        /// string counts its characters, and null or a non-sequence gives 0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value switch
        {
            System.Collections.ICollection collection => collection.Count,
            System.Collections.IEnumerable enumerable => enumerable.Cast<object>().Count(),
            _ => 0,
        };

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
