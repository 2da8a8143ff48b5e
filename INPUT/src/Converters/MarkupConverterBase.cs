/*
 * Base for markup converters. Locate resolves a service from Locator, but returns null in design
 * mode.
 */
using System.Windows.Markup;
using CommunityToolkit.Mvvm;
using INPUT.Lib;

namespace INPUT.Converters;

public abstract class MarkupConverterBase : MarkupExtension
{
    protected static T? Locate<T>()
        where T : class
    {
        return WpfMvvmExtensions.IsInDesignMode ? default : Locator.GetRequiredService<T>();
    }
}
