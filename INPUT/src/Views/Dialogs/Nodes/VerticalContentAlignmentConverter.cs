/*
 * Maps a SubtitleAlignment flags value to the WPF VerticalAlignment used to place content
 * vertically.
 */
using System.Windows;
using System.Windows.Data;
using Norderio.Ffmpeg.Filters;
using INPUT.Converters;

namespace INPUT.Views.Dialogs.Nodes;

[ValueConversion(typeof(SubtitleAlignment), typeof(VerticalAlignment))]
public class VerticalContentAlignmentConverter : MarkupValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        var alignment = (SubtitleAlignment)value;
        // Top is tested before Bottom, so a value with both flags yields Top; a value with neither
        // flag falls through to Center.
        if (alignment.HasFlag(SubtitleAlignment.Top))
            return VerticalAlignment.Top;
        if (alignment.HasFlag(SubtitleAlignment.Bottom))
            return VerticalAlignment.Bottom;
        return VerticalAlignment.Center;
    }

}
