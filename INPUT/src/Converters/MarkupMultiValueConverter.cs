/*
 * Lets a multi-value converter be written inline in XAML, because ProvideValue returns the
 * instance itself. Subclasses supply Convert, and ConvertBack by default returns a one-element
 * DoNothing array.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace INPUT.Converters;

[MarkupExtensionReturnType(typeof(IMultiValueConverter))]
public abstract class MarkupMultiValueConverter : MarkupConverterBase, IMultiValueConverter
{
    public abstract object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

    public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        return [System.Windows.Data.Binding.DoNothing];
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
