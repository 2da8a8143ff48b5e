/*
 * A Freezable that holds one object in Data, so resources outside the visual tree can still bind
 * through it to an inherited DataContext.
 */
using System.Windows;

namespace INPUT.Controls;

/// <see href="https://stackoverflow.com/questions/1920463/accessing-the-datacontext-from-a-windows-combobox-columns-cell-template"/>
internal class BindingProxy : Freezable
{
    /// <summary>
    /// Freezable requires this factory for cloning, and it returns a new, empty proxy.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
        return new BindingProxy();
    }

    public object Data
    {
        get { return GetValue(DataProperty); }
        set { SetValue(DataProperty, value); }
    }

    public static readonly DependencyProperty DataProperty =
        DependencyProperty.Register(nameof(Data), typeof(object), typeof(BindingProxy));
}
