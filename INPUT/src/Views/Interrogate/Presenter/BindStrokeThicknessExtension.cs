using Xceed.Wpf.Toolkit.Zoombox;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Shapes;

namespace INPUT.Views.Interrogate.Presenter;

/// <summary>
/// An extension method that ensures that a shape maintains a fixed visual stroke thickness regardless
/// of zoom level by binding its <see cref="Shape.StrokeThickness"/> to the <see cref="Zoombox"/> scale.
/// </summary>
static class BindStrokeThicknessExtension
{
  /// <summary>
  /// Binds the <see cref="Shape.StrokeThickness"/> of a shape to the <see cref="Zoombox.Scale"/> to
  /// ensure that the stroke thickness remains constant regardless of zoom level.
  /// </summary>
  /// <remarks>
  /// Used to prevent annotation strokes from appearing thicker or thinner as the user zooms in or out,
  /// maintaining visual consistency.
  /// </remarks>
  /// <param name="shape">The <see cref="Shape"/> whose stroke thickness will be bound.</param>
  /// <param name="thickness">The target visual stroke thickness in device-independent units.</param>
  public static void BindStrokeThickness(this Shape shape, double thickness) =>
    shape.SetBinding(Shape.StrokeThicknessProperty, new Binding
    {
      RelativeSource = new(RelativeSourceMode.FindAncestor, typeof(Zoombox), 1),
      Path = new(Zoombox.ScaleProperty),
      Converter = new StrokeThicknessConverter(thickness)
    });

  /// <summary>
  /// A converter that adjusts the <see cref="Shape.StrokeThickness"/> to ensure that it appears
  /// constant onscreen despite scaling applied by a <see cref="Zoombox"/>.
  /// </summary>
  /// <param name="target">The desired visual stroke thickness.</param>
  private class StrokeThicknessConverter(double target) : INPUT.Converters.InverseScaleConverter
  {
    #region Converter overrides and implementation

    /// <summary>
    /// The base converter is assumed to return the inverse of the zoom scale; multiplying by the
    /// target keeps the on-screen width fixed, so at scale 2 and target 3 the stroke gets 0.5 × 3 =
    /// 1.5.
    /// </summary>
    public override object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
    {
      // A non-double result is passed through unchanged, leaving the binding to handle it as it
      // would any other value.
      var result = base.Convert(value, targetType, parameter, culture);
      return result is double d ? d * target : result;
    }

    #endregion
  }
}
