/*
 * Picks a readable foreground for a background from the background's weighted brightness,
 * returning LightColor or DarkColor, both settable properties.
 */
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
        /// Picks DarkColor on a light background colour or brush and LightColor otherwise, as a
        /// brush unless a Color is asked for.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than a Color or a solid brush, including null or a gradient, counts
            // as transparent and so gets LightColor.
            var background = value switch
            {
                Color color => color,
                SolidColorBrush brush => brush.Color,
                _ => Colors.Transparent,
            };
            // The weights sum to 1, so this runs from 0 to 1. For example, mid grey (128,128,128)
            // gives 128/255 ≈ 0.502, just over the 0.5 cut-off, so it gets DarkColor.
            var luminance = (0.299 * background.R + 0.587 * background.G + 0.114 * background.B) / 255;
            // A fully transparent background takes LightColor whatever its channels hold.
            var foreground = background.A > 0 && luminance > 0.5 ? DarkColor : LightColor;
            return targetType == typeof(Color) ? foreground : new SolidColorBrush(foreground);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        public Color LightColor { get; set; } = Colors.White;
        public Color DarkColor { get; set; } = Colors.Black;
    }
}
