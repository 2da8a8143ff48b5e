/*
 * Draws an axis-aligned ellipse outline into an OpenCV Mat from the annotation's bounding box, and
 * holds a collection of filter view models.
 */
using INPUT.Lib.Models.Drawing;
using INPUT.Lib.Models.Framing;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations.Filters;
using OpenCvSharp;
using System.Collections.ObjectModel;
using System.Windows;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

public class EllipseAnnotation : DynamicAnnotation, ISizedAnnotation, IHasAnnotationFilters
{
    public Point Center => new(Left + (Width * 0.5), Top + (Height * 0.5));

    public override void Render(Mat sourceMat)
    {
        // With no colour set, nothing is drawn and the Mat stays unchanged.
        if (ForegroundColor is not { } foreground) return;

        var center = new OpenCvSharp.Point(Center.X, Center.Y);
        // OpenCV takes half-axes, so a 40 by 20 box gives axes 20 and 10 around the centre.
        var axes = new OpenCvSharp.Size(Width * 0.5, Height * 0.5);

        // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value, so a
        // thickness of 2.5 draws as 2.
        Cv2.Ellipse(
            sourceMat,
            center,
            axes,
            angle: 0,
            startAngle: 0,
            endAngle: 360,
            color: foreground.ToOpenCvScalar(),
            thickness: Convert.ToInt32(Thickness));
    }

    public ObservableCollection<AnnotationFilterViewModel> Filters { get; } = [];
}
