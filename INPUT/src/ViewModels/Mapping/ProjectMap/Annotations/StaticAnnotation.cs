/*
 * Keeps Left and Top in private backing fields, so a static annotation's position is whatever was
 * last assigned to it.
 */
using System.Windows;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

public abstract class StaticAnnotation : MapAnnotationViewModel
{
    private double _Left;
    public override double Left { get => _Left; set => SetProperty(ref _Left, value); }

    private double _Top;
    public override double Top { get => _Top; set => SetProperty(ref _Top, value); }
}
