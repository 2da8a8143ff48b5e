using System.Windows;
using ControlzEx.Standard;

namespace INPUT.Converters;

/// <summary>
/// Declares no members of its own and relies entirely on the base converter.
/// </summary>
public class AudioTransformXPositionConverter : MarkupMultiValueConverter
{
    
}
