/*
 * Adjusts brightness and contrast only inside an annotation's interior: a mask is filled from the
 * ellipse or rectangle shrunk by the stroke thickness, and the image adjusted as value times
 * Contrast plus Brightness is copied back through that mask.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using OpenCvSharp;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations.Filters;

public partial class BrightnessFilter : AnnotationFilterViewModel
{
    [ObservableProperty]
    private double _Brightness = 0;

    [ObservableProperty]
    private double _Contrast = 1.0;

    public override void Apply(Mat sourceMat, MapAnnotationViewModel annotation)
    {
        // The mask starts all black, so an annotation that is neither an ellipse nor a rectangle
        // has nothing copied back.
        using (var mask = new Mat(sourceMat.Size(), MatType.CV_8UC1, Scalar.Black))
        {
            if (annotation is EllipseAnnotation ea)
            {
                var center = new OpenCvSharp.Point(ea.Center.X, ea.Center.Y);
                // The semi-axes exclude the stroke: width 100 and thickness 2 give 48, so the
                // outline itself is not adjusted.
                var axes = new Size((ea.Width * 0.5) - annotation.Thickness, (ea.Height * 0.5) - annotation.Thickness);
                if (axes.Width >= 0 && axes.Height >= 0)
                    Cv2.Ellipse(mask, center, axes, 0, 0, 360, Scalar.White, -1);
            }
            else if (annotation is RectangleAnnotation ra)
            {
                var pnt1 = new OpenCvSharp.Point(ra.Left, ra.Top);
                var rectSize = new Size(ra.Width, ra.Height);
                Rect rect = new Rect(pnt1, rectSize);
                rect.Inflate((int)-annotation.Thickness, (int)-annotation.Thickness);
                Cv2.Rectangle(mask, rect, Scalar.White, -1);
            }

            if (sourceMat.Channels() == 4)
            {
                var bgrt = Cv2.Split(sourceMat);
                try
                {
                    // Only channels 0 to 2 are scaled, and the fourth keeps its values; for
                    // example, 100 with Contrast 1.5 and Brightness 10 becomes 160.
                    for (var i = 0; i < 3; i++)
                        bgrt[i].ConvertTo(bgrt[i], -1, Contrast, Brightness);

                    using (var adjusted = new Mat())
                    {
                        Cv2.Merge(bgrt, adjusted);
                        adjusted.CopyTo(sourceMat, mask);
                        // Returning here skips the whole-image path below, which would adjust the
                        // fourth channel too.
                        return;
                    }
                }
                finally
                {
                    foreach (var channel in bgrt)
                        channel.Dispose();
                }
            }

            using (var adjusted = new Mat())
            {
                sourceMat.ConvertTo(adjusted, -1, Contrast, Brightness);
                adjusted.CopyTo(sourceMat, mask);
            }
        }
    }
}
