namespace INPUT.Converters
{
    /// <summary>
    /// Declares no members beyond those of MarkupValueConverter.
    /// </summary>
    public class InverseScaleConverter : MarkupValueConverter
    {
    }
}
