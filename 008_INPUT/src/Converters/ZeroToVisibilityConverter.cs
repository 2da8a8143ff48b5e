using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters;

/// <summary>
/// Markup converter declared with no overrides of its own.
/// </summary>
[ValueConversion(typeof(Visibility), typeof(int))]
public class ZeroToVisibilityConverter : MarkupValueConverter
{
}
