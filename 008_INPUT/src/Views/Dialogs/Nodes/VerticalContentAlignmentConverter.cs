using System.Windows;
using System.Windows.Data;
using Norderio.Ffmpeg.Filters;
using INPUT.Converters;

namespace INPUT.Views.Dialogs.Nodes;

/// <summary>
/// Declares the conversion from SubtitleAlignment to VerticalAlignment for binding tools.
/// </summary>
[ValueConversion(typeof(SubtitleAlignment), typeof(VerticalAlignment))]
public class VerticalContentAlignmentConverter : MarkupValueConverter
{

}
