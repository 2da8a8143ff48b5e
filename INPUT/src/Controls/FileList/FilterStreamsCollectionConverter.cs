/*
 * Wraps a bound collection in a filtered view that keeps only StreamInputNode items, optionally
 * only those whose OutputTypes flags overlap StreamTypes. Each Convert call builds a new
 * CollectionViewSource, so each binding gets its own view.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using INPUT.Converters;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Nodes;

namespace INPUT.Controls.FileList;

[ValueConversion(typeof(object), typeof(System.ComponentModel.ICollectionView))]
public class FilterStreamsCollectionConverter : MarkupValueConverter
{
    public NodeDataTypes? StreamTypes { get; set; }

    public override object Convert(object value, Type targetType, object parameter,
        CultureInfo culture)
    {
        // Live filtering on OutputTypes re-runs the filter when a node's OutputTypes changes.
        var viewSource = new CollectionViewSource
        {
            Source = value,
            IsLiveFilteringRequested = true,
            LiveFilteringProperties = { "OutputTypes" }
        };
        viewSource.Filter += ViewSource_Filter;
        return viewSource.View;
    }

    private void ViewSource_Filter(object sender, FilterEventArgs e)
    {
        // With StreamTypes null, every stream node passes. Otherwise a node passes if it shares at
        // least one flag, so a node with flags A|B passes when StreamTypes is A. Non-stream items
        // never pass.
        e.Accepted = e.Item is StreamInputNode si &&
            (StreamTypes is not { } types || (types & si.OutputTypes) != 0);
    }
}
