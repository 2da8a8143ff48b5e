using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace INPUT.Converters
{
    public partial class DateTimeOffsetCalculateMultiValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// values: the recorder's date and time, then the actual one. Gives how far the actual time
        /// is from the recorder's (negative when it is earlier), or null while either is missing,
        /// which leaves the calculator's offset as it was.
        /// </summary>
        public object? Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is { Length: >= 2 } && values[0] is DateTime dvr && values[1] is DateTime actual)
                return actual - dvr;

            return null;
        }

        /// <summary>
        /// One-way converter; write-back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
