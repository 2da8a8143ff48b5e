/*
 * A WPF markup extension that returns the localized string for Key. When the target is a
 * dependency property, the string is converted to that property's type, through its type converter
 * if that converter accepts strings, and through Convert.ChangeType otherwise.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using INPUT.Lib;
using INPUT.Properties;

namespace INPUT.Localization;

public partial class LocExtension : MarkupExtension
{
    /// <summary>
    /// Resolved from the service locator once per extension instance, so the locator must be set up
    /// before such XAML is loaded.
    /// </summary>
    private ILocalizer StringLocalizer
    {
        get;
    } = Locator.GetRequiredService<ILocalizer>();

    public object? Fallback
    {
        get;
        set;
    }

    public bool Uppercase
    {
        get;
        set;
    }

    public LocalizationKey Key
    {
        get;
        set;
    }

    public LocExtension()
    {
    }

    /// <summary>
    /// Rejects the default key. The parameterless constructor leaves Key at its default, so the
    /// extension then yields null or the conversion of null.
    /// </summary>
    public LocExtension(LocalizationKey key)
    {
        if (key == default)
        {
            throw new ArgumentException("Localization key should not be None.", nameof(key));
        }

        Key = key;
    }

    public override object? ProvideValue(IServiceProvider serviceProvider) => ProvideValueImpl(serviceProvider);

    private object? ProvideValueImpl(IServiceProvider serviceProvider)
    {
        object? value = null;
        if (Key != default)
        {
            value = StringLocalizer.GetString(Key);
        }

        if (serviceProvider.GetService(typeof(IProvideValueTarget)) is IProvideValueTarget provideValueTarget && provideValueTarget.TargetProperty is DependencyProperty dependencyProperty)
        {
            var converter = TypeDescriptor.GetConverter(dependencyProperty.PropertyType);
            return converter.CanConvertFrom(typeof(string))
                ? converter.ConvertFrom(value)
                : Convert.ChangeType(value, dependencyProperty.PropertyType, CultureInfo.CurrentCulture);
        }

        return value;
    }
}
