/*
 * Multiplies all bound values as doubles. It returns UnsetValue in the designer or when any value
 * is unset.
 */
using System.Globalization;
using System.Windows;
using CommunityToolkit.Mvvm;
using INPUT.Common.Extensions;

namespace INPUT.Converters;

public class MultiplyMultiValueConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (WpfMvvmExtensions.IsInDesignMode)
        {
            return DependencyProperty.UnsetValue;
        }

        values ??= [];
        if (values.Contains(DependencyProperty.UnsetValue))
        {
            return DependencyProperty.UnsetValue;
        }

        // Aggregate has no seed, so an empty list, including null values turned into the empty
        // array above, throws InvalidOperationException.
        return values.Select(System.Convert.ToDouble).Aggregate((x, y) => x * y);
    }
}
