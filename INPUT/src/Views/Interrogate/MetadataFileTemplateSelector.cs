/*
 * Picks the Grouped template for grouped ffmpeg metadata items, Standard for plain metadata items,
 * and null for anything else.
 */
using System.Windows;
using System.Windows.Controls;
using INPUT.Models;

namespace INPUT.Views.Interrogate;

public class MetadataFileTemplateSelector : DataTemplateSelector
{
    public DataTemplate Standard { get; init; }
    public DataTemplate Grouped { get; init; }

    public override DataTemplate? SelectTemplate(object item, DependencyObject container) => item is FfmpegMetadataControlGroupedData ? Grouped : item is FfmpegMetadataControlData ? Standard : null;
}
