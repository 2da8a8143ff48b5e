using Norderio.Ffmpeg.Filters;
using INPUT.Converters;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Views.Dialogs.Nodes;

/// <summary>
/// Declares the conversion from SubtitleAlignment to HorizontalAlignment for binding tools.
/// </summary>
[ValueConversion(typeof(SubtitleAlignment), typeof(HorizontalAlignment))]
public class HorizontalContentAlignmentConverter : MarkupValueConverter
{

}
