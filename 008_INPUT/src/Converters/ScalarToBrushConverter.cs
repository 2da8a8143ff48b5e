namespace INPUT.Converters
{
    #region Imaging

    /// <summary>
    /// Converts a scalar value to a brush.
    /// </summary>
    public partial class ScalarToBrushConverter : MarkupValueConverter
    {
    }

    #endregion Imaging
}
