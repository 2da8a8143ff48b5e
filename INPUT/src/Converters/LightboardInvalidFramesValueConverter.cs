/*
 * Renders a sequence of frames as a text list of their indexes for display. Anything that is not a
 * frame sequence gives UnsetValue.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Windows;
using INPUT.Lib.Extensions;
using INPUT.ViewModels.VfrLightboard;

namespace INPUT.Converters;

public class LightboardInvalidFramesValueConverter : MarkupValueConverter
{
    public LightboardInvalidFramesValueConverter()
    {
    }

    [SuppressMessage("Style", "UC002:Suggests the use of CompositeFormat", Justification = "Values are only a few characters.")]
    [SuppressMessage("CodeQuality", "IDE0059:Unnecessary assignment of a value", Justification = "Value is used.")]
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is IEnumerable<VfrFrame> frames)
        {
            var sb = new StringBuilder();
            var increment = 0;
            // Every index is followed by ", ", including the last one, so frames 3 and 7 give "3,
            // 7, ". With increment at 0 the stored index is shown as is, and the culture sets the
            // number format.
            frames.ForEach(x => sb.AppendFormat(culture, "{0}, ", x.Index + increment));
            return sb.ToString();
        }

        return DependencyProperty.UnsetValue;
    }
}
