/*
 * A Button subclass that exposes text, icon content, icon size and icon font as dependency
 * properties so that a style can bind to them. The static constructor makes WPF look up a default
 * style keyed by this type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace INPUT.Controls;

public class AppBarButton : Button
{
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(AppBarButton), new PropertyMetadata(null));
    public static readonly DependencyProperty IconProperty = DependencyProperty.Register(nameof(Icon), typeof(object), typeof(AppBarButton), new PropertyMetadata(null));
    /// <summary>
    /// IconSize defaults to 20 when neither a style nor a setter supplies a value.
    /// </summary>
    public static readonly DependencyProperty IconSizeProperty = DependencyProperty.Register(nameof(IconSize), typeof(double), typeof(AppBarButton), new PropertyMetadata(20.0d));
    public static readonly DependencyProperty IconFontProperty = DependencyProperty.Register(nameof(IconFont), typeof(FontFamily), typeof(AppBarButton), new PropertyMetadata(null));
    
    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        // SetCurrentValue changes the effective value without replacing a binding or other local
        // value, so a XAML binding keeps working after code assigns the property.
        set { SetCurrentValue(TextProperty, value); }
    }

    public object Icon
    {
        get { return GetValue(IconProperty); }
        set { SetCurrentValue(IconProperty, value); }
    }

    public double IconSize
    {
        get { return (double)GetValue(IconSizeProperty); }
        set { SetCurrentValue(IconSizeProperty, value); }
    }

    public FontFamily IconFont
    {
        get { return (FontFamily)GetValue(IconFontProperty); }
        set { SetCurrentValue(IconFontProperty, value); }
    }

    static AppBarButton()
    {
        // Without this override the control would keep using the Button default style.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(AppBarButton), new FrameworkPropertyMetadata(typeof(AppBarButton)));
    }
}
