/*
 * Maps a SubtitleAlignment flags value to the WPF HorizontalAlignment used to place content
 * horizontally.
 */
using Norderio.Ffmpeg.Filters;
using INPUT.Converters;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Views.Dialogs.Nodes;

[ValueConversion(typeof(SubtitleAlignment), typeof(HorizontalAlignment))]
public class HorizontalContentAlignmentConverter : MarkupValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        var alignment = (SubtitleAlignment)value;
        // Left is tested before Right, so a value with both flags yields Left; a value with
        // neither flag falls through to Center.
        if (alignment.HasFlag(SubtitleAlignment.Left))
            return HorizontalAlignment.Left;
        if (alignment.HasFlag(SubtitleAlignment.Right))
            return HorizontalAlignment.Right;
        return HorizontalAlignment.Center;
    }

}
