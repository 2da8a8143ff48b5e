using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace INPUT.Converters
{
    public partial class ContrastingForegroundConverter : IValueConverter
    {
        /// <summary>
        /// One-way only; binding this TwoWay throws on write-back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        /// <summary>
        /// Foreground colours offered for dark and light backgrounds; settable from XAML.
        /// </summary>
        public Color LightColor { get; set; } = Colors.White;
        public Color DarkColor { get; set; } = Colors.Black;
    }
}
