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
        /// One-way converter; write-back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
