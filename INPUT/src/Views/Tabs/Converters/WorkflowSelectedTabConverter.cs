using System.Globalization;
using System.Windows.Data;
using INPUT.Converters;
using INPUT.ViewModels.Tabs;

namespace INPUT.Views.Tabs.Converters;

/// <summary>
/// True when the selected workflow tab is the one named by the parameter; setting it to true
/// selects that tab.
/// </summary>
public class WorkflowSelectedTabConverter() : MarkupValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is WorkflowTab tab && Enum.TryParse(parameter?.ToString(), out WorkflowTab wanted) && tab == wanted;

    public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => value is true && Enum.TryParse(parameter?.ToString(), out WorkflowTab wanted) ? wanted : Binding.DoNothing;
}
