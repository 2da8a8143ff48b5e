using INPUT.Converters;

namespace INPUT.Views.Tabs.Converters;

/// <summary>
/// Adds nothing of its own; conversion comes entirely from MarkupValueConverter.
/// </summary>
public class WorkflowSelectedTabConverter() : MarkupValueConverter
{
}
