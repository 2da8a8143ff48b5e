using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    /// <summary>
    /// Converter converts a Visibility enum to an Int, targets Format.Count
    /// </summary>
    [ValueConversion(typeof(Visibility), typeof(int))]
    public class InverseFormatCountToVisibilityConverter : MarkupValueConverter
    {
    }
}
