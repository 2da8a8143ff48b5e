using System.Windows;
using ControlzEx.Standard;

namespace INPUT.Converters;

/// <summary>
/// Declares no members of its own and relies entirely on the base converter.
/// </summary>
public class AudioTransformXPositionConverter : MarkupMultiValueConverter
{
    /// <summary>
    /// values: the position, the total length and the available width; returns the X offset of the
    /// position within that width.
    /// </summary>
    public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (values is not { Length: >= 3 })
            return 0.0;

        var position = System.Convert.ToDouble(values[0] is TimeSpan p ? p.TotalSeconds : values[0], culture);
        var length = System.Convert.ToDouble(values[1] is TimeSpan l ? l.TotalSeconds : values[1], culture);
        var width = System.Convert.ToDouble(values[2], culture);

        return length > 0 ? position / length * width : 0.0;
    }
}
