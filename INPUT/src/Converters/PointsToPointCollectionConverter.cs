using System.Collections.Specialized;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace INPUT.Converters;

/// <summary>
/// An annotation's point list as the PointCollection a Polyline or Polygon takes; a list that raises
/// collection changes (a polygon being drawn) keeps the collection in step.
/// </summary>
public class PointsToPointCollectionConverter : MarkupValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not IEnumerable<Point> points)
        {
            return Binding.DoNothing;
        }

        var collection = new PointCollection(points);
        if (value is INotifyCollectionChanged changes)
        {
            changes.CollectionChanged += (_, _) =>
            {
                collection.Clear();
                foreach (var point in points)
                    collection.Add(point);
            };
        }

        return collection;
    }
}
