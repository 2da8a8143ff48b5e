using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    public partial class DateTimeOffsetCalculateMultiValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// values: a date and time and the offset to add to it.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is not { Length: >= 2 } || values[1] is not TimeSpan offset)
                return DependencyProperty.UnsetValue;

            return values[0] switch
            {
                DateTimeOffset dto => dto + offset,
                DateTime dt => dt + offset,
                _ => DependencyProperty.UnsetValue
            };
        }

        /// <summary>
        /// One-way converter; write-back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
