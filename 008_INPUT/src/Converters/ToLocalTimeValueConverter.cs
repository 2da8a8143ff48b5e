namespace INPUT.Converters;

/// <summary>
/// Markup converter declared with no overrides of its own.
/// </summary>
public class ToLocalTimeValueConverter : MarkupValueConverter
{
}
