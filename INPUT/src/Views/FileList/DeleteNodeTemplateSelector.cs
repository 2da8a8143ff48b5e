using INPUT.ViewModels.FileList;
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.FileList;

/// <summary>
/// Provides template selection for node items, distinguishing between group and non-group nodes.
/// </summary>
public class DeleteNodeTemplateSelector : DataTemplateSelector
{
  /// <summary>
  /// Both templates are expected to be set in markup, since the selector returns them without a
  /// null check.
  /// </summary>
  public DataTemplate GroupTemplate { get; init; }

  public DataTemplate NodeTemplate { get; init; }

  /// <summary>
  /// Any item that is not a Group, including null, gets the node template.
  /// </summary>
  public override DataTemplate SelectTemplate(object item, DependencyObject container) =>
    (item is Group ? GroupTemplate : NodeTemplate);
}
