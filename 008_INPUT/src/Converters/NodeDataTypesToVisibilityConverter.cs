using System.Windows;
using System.Windows.Data;
using INPUT.Common.Extensions;
using INPUT.Lib.NodeData;

namespace INPUT.Converters;

[ValueConversion(typeof(Visibility), typeof(NodeDataTypes))]
public class NodeDataTypesToVisibilityConverter : MarkupValueConverter
{
}
