namespace INPUT.Converters;

using INPUT.ViewModels.Nodes;
using System.Windows.Data;

/// <summary>
/// Declares a subclip-to-TimeSpan? conversion but adds no conversion of its own.
/// </summary>
[ValueConversion(typeof(ISubclipNode), typeof(TimeSpan?))]
public class NodeToOffsetTimeSpanConverter : MarkupValueConverter
{
    /// <summary>
    /// The subclip's start (its in frame's time position) as a time span; null for anything else.
    /// </summary>
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
        value is ISubclipNode { Subclip.InFrame.AdjustedTimePosition: { } seconds } ? TimeSpan.FromSeconds(seconds) : null!;
}
