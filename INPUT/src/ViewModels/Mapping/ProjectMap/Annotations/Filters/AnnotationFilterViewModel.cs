/*
 * Base for filters applied to an image for a given annotation, each of which can copy itself.
 */
using OpenCvSharp;
using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations.Filters;

public abstract class AnnotationFilterViewModel : ObservableObject
{
    public abstract void Apply(Mat sourceMat, MapAnnotationViewModel annotation);
    public virtual AnnotationFilterViewModel Clone()
    {
        // This is a shallow copy, so any reference-type fields stay shared with the original.
        return (AnnotationFilterViewModel)this.MemberwiseClone();
    }
}
