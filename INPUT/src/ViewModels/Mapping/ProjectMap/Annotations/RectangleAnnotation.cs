/*
 * Draws a rectangle outline onto an image in its foreground color and carries a list of filters
 * for its interior.
 */
using OpenCvSharp;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations.Filters;
using INPUT.Lib.Models.Drawing;
using INPUT.Lib.Services;
using System.Collections.ObjectModel;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

public class RectangleAnnotation : DynamicAnnotation, ISizedAnnotation, IHasAnnotationFilters
{
    public override void Render(Mat sourceMat)
    {
        Scalar color;
        // With no foreground color, nothing is drawn.
        if (ForegroundColor == null)
            return;

        color = ColorMixins.ToOpenCvScalar(ForegroundColor.Value);

        var rectSize = new Size(Width, Height);
        var pnt1 = new OpenCvSharp.Point(Left, Top);
        Rect rect = new Rect(pnt1, rectSize);
        // Convert.ToInt32 rounds the thickness to even, so 2.5 becomes 2 and 3.5 becomes 4.
        Cv2.Rectangle(sourceMat, rect, color, Convert.ToInt32(Thickness));
    }

    public ObservableCollection<AnnotationFilterViewModel> Filters { get; } = new();
}
