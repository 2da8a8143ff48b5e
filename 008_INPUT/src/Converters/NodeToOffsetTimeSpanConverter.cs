namespace INPUT.Converters;

using INPUT.ViewModels.Nodes;
using System.Windows.Data;

/// <summary>
/// Declares a subclip-to-TimeSpan? conversion but adds no conversion of its own.
/// </summary>
[ValueConversion(typeof(ISubclipNode), typeof(TimeSpan?))]
public class NodeToOffsetTimeSpanConverter : MarkupValueConverter
{

}
