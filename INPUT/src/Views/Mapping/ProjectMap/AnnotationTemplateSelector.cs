/*
 * Picks the data template for each annotation view model by its runtime type, so one items control
 * can draw mixed annotation kinds. The templates are assigned through the settable properties, and
 * any other item falls back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;

namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>
/// Selects the appropriate DataTemplate based on annotation type.
/// </summary>
public class AnnotationTemplateSelector : DataTemplateSelector
{
    public DataTemplate? RectangleTemplate { get; set; }
    public DataTemplate? EllipseTemplate { get; set; }
    public DataTemplate? PolygonTemplate { get; set; }
    public DataTemplate? PenTemplate { get; set; }
    public DataTemplate? TextTemplate { get; set; }
    public DataTemplate? ArrowTemplate { get; set; }

    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        // The first matching type wins, so a derived annotation type must be listed before its
        // base; an unset template property returns null.
        return item switch
        {
            RectangleAnnotation => RectangleTemplate,
            EllipseAnnotation => EllipseTemplate,
            PolygonAnnotation => PolygonTemplate,
            PenAnnotation => PenTemplate,
            TextAnnotation => TextTemplate,
            ArrowAnnotation => ArrowTemplate,
            _ => base.SelectTemplate(item, container)
        };
    }
}
