/*
 * Picks a brush for an integer from a shared list, which is built once from the predefined
 * generator colors. Values cycle through the list by remainder.
 */
using System.Windows.Media;
using CommunityToolkit.Diagnostics;
using INPUT.Controls;
using INPUT.Imaging;

namespace INPUT.Converters;

public class UniqueColorConverter : MarkupValueConverter
{
    public static IReadOnlyList<SolidColorBrush> Colors { get; } = 
        ColorGenerator.Predefined
            .Select(c => new SolidColorBrush(c))
            .ToList();

    public override object? Convert(object? value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // A null or non-int value throws here instead of falling back to a default.
        Guard.IsNotNull(value, nameof(value));
        Guard.IsOfType<int>(value, nameof(value));
        // If the list held 8 brushes, 10 would map to index 2.
        return Colors[(int)value % Colors.Count];
    }
}
