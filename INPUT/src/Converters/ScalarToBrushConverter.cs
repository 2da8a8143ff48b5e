namespace INPUT.Converters
{
    #region Imaging

    /// <summary>
    /// Converts a scalar value to a brush.
    /// </summary>
    public partial class ScalarToBrushConverter : MarkupValueConverter
    {
        /// <summary>
        /// A scalar from 0 to 1 becomes a grey brush of that brightness.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var scalar = Math.Clamp(System.Convert.ToDouble(value ?? 0.0, culture), 0.0, 1.0);
            var level = (byte)Math.Round(scalar * 255);
            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(level, level, level));
        }
    }

    #endregion Imaging
}
