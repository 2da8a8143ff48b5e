/*
 * Template selector that gives BrightnessFilter items the assigned BrightnessTemplate and leaves
 * every other item to the base DataTemplateSelector.
 */
using INPUT.ViewModels.Mapping.ProjectMap.Annotations.Filters;
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>
/// DataTemplateSelector for the annotation filters.
/// </summary>
public class AnnotationFilterTemplateSelector : DataTemplateSelector
{
    public DataTemplate BrightnessTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        return item switch
        {
            BrightnessFilter filter => BrightnessTemplate,
            _ => base.SelectTemplate(item, container)
        };
    }
}
