using INPUT.Converters;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using System.Globalization;
using System.Windows;

namespace INPUT.Views.FileList;

/// <summary>
/// A converter class that determines the visibility of a UI element based on whether a node has an active content warning
/// and a specified boolean condition.
/// </summary>
public class CollapsedIfHasActiveContentWarningConverter : MarkupMultiValueConverter
{
  /// <inheritdoc/>
  public override object Convert(object[] values, Type targetType, object? parameter, CultureInfo culture)
  {
    // values[0] = node, values[1] = condition
    if (values is null || values.Length != 2 || values[0] is not BaseInputNode node || values[1] is not bool _)
      return Visibility.Collapsed;

    // The condition value is checked for type but never read; only the node's warning state
    // decides the visibility.
    return node.HasActiveContentWarning() ? Visibility.Collapsed : Visibility.Visible;
  }
}
