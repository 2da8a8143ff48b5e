/*
 * Shows an element only when a NodeDataTypes value overlaps the types named by the converter
 * parameter. Any other value collapses it.
 */
using System.Windows;
using System.Windows.Data;
using INPUT.Common.Extensions;
using INPUT.Lib.NodeData;

namespace INPUT.Converters;

[ValueConversion(typeof(Visibility), typeof(NodeDataTypes))]
public class NodeDataTypesToVisibilityConverter : MarkupValueConverter
{
    /// <summary>
    /// Visible when the value holds any of the types named by the parameter.
    /// </summary>
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value is not NodeDataTypes types)
            return Visibility.Collapsed;

        // The parameter may be the enum itself or its name in any case. Anything else falls back
        // to SameAsSource.
        var wanted = parameter switch
        {
            NodeDataTypes t => t,
            string s when Enum.TryParse<NodeDataTypes>(s, true, out var parsed) => parsed,
            _ => NodeDataTypes.SameAsSource
        };

        // Any shared flag shows the element. The equality test also covers a zero value, which the
        // & test alone never matches.
        return (types & wanted) != 0 || types == wanted ? Visibility.Visible : Visibility.Collapsed;
    }
}
