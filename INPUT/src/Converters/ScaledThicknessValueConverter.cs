/*
 * Builds a uniform Thickness from a numeric converter parameter multiplied by a scale factor read
 * from the bound value. The factor comes from a ScaleTransform, the first ScaleTransform in a
 * TransformGroup, a MatrixTransform's diagonal, or a plain double, and is 1 for anything else.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace INPUT.Converters
{
    #region Contextual

    /// <summary>
    /// Scales a <see cref="Thickness"/> given as parameter by the scaling factor of a transform or <see cref="double"/> value.
    /// </summary>
    public class ScaledThicknessValueConverter : MarkupValueConverter
    {
        #region Methods

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double scalar;

            if (value is ScaleTransform scaleTransform)
            {
                // A uniform thickness takes one factor, so the smaller axis wins: ScaleX 2 and
                // ScaleY 0.5 give 0.5.
                scalar = Math.Min(scaleTransform.ScaleX, scaleTransform.ScaleY);
            }
            else if (value is TransformGroup transformGroup)
            {
                // Only the first ScaleTransform child counts; a group without one leaves the
                // thickness unscaled.
                ScaleTransform childScaleTransform = transformGroup.Children.OfType<ScaleTransform>().FirstOrDefault();
                scalar = childScaleTransform is not null
                    ? Math.Min(childScaleTransform.ScaleX, childScaleTransform.ScaleY)
                    : 1d;
            }
            else if (value is MatrixTransform matrixTransform)
            {
                scalar = Math.Min(matrixTransform.Matrix.M11, matrixTransform.Matrix.M22);
            }
            else if (value is double factor)
            {
                scalar = factor;
            }
            else
            {
                scalar = 1d;
            }

            // A parameter of "2" with a factor of 1.5 gives 3 on all four sides, parsed with the
            // current culture. A missing or unparsable parameter gives a zero Thickness whatever
            // the factor.
            if (parameter is not null && double.TryParse(parameter.ToString(), out double thickness))
            {
                return new Thickness(thickness * scalar);
            }

            return new Thickness();
        }

        #endregion Methods
    }

    #endregion Contextual
}
