/*
 * Wraps the bound collection in a view sorted ascending by DisplayName. Live sorting is turned on
 * so that items re-order when their DisplayName changes. Each Convert call creates a separate
 * view.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using INPUT.Converters;

namespace INPUT.Controls.FileList;

[ValueConversion(typeof(object), typeof(System.ComponentModel.ICollectionView))]
internal class SortStreamsCollectionConverter : MarkupValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var viewSource = new CollectionViewSource
        {
            Source = value,
            IsLiveSortingRequested = true
        };
        // nameof ties the sort path to the interface property, so the sort follows if that
        // property is renamed.
        viewSource.SortDescriptions.Add(new SortDescription(nameof(INPUT.ViewModels.INodeViewModel.DisplayName),
            ListSortDirection.Ascending));
        return viewSource.View;
    }
}
