/*
 * Turns a library color model into a WPF color with ToWindowsColor. Any other value gives
 * UnsetValue, so the binding uses its fallback.
 */
using System.Windows;
using System.Windows.Markup;
using INPUT.Common.Extensions;

namespace INPUT.Converters;

public class LibColorToSystemColorConverter : MarkupValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
        value is Norderio.Ffmpeg.Models.Color color ? INPUT.Lib.Models.Drawing.ColorMixins.ToWindowsColor(color) : DependencyProperty.UnsetValue;
}
