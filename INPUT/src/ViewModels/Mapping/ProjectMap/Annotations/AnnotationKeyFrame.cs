/*
 * Holds a frame together with a position and size, which ToRect turns into a WPF Rect for that
 * frame.
 */
using INPUT.Lib.Models.Framing;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

public class AnnotationKeyFrame(Frame frame)
{
    public Frame Frame { get; init; } = frame;

    public double X { get; set; }
    public double Y { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }

    public Rect ToRect() => new(X, Y, Width, Height);
}
