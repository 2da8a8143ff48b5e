/*
 * Lets a value converter be used inline as a XAML markup extension, because ProvideValue returns
 * this instance. Subclasses implement Convert. ConvertBack defaults to DoNothing, so two-way
 * bindings leave the source unchanged.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace INPUT.Converters;

[MarkupExtensionReturnType(typeof(IValueConverter))]
public abstract class MarkupValueConverter : MarkupConverterBase, IValueConverter
{
    public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return Binding.DoNothing;
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
