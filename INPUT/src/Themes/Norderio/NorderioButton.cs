/*
 * Registers an attached CornerRadius property for ButtonBase elements, defaulting to zero radius,
 * with typed accessors that read and write it.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace INPUT.Themes.Norderio;

internal static class NorderioButton
{
	/// <summary>
	/// The registered name must match the Get/Set accessor names for XAML to resolve it.
	/// </summary>
	public static readonly DependencyProperty BorderCornerRadiusProperty = DependencyProperty.RegisterAttached("BorderCornerRadius", typeof(CornerRadius), typeof(NorderioButton), new PropertyMetadata(default(CornerRadius)));

	public static CornerRadius GetBorderCornerRadius(ButtonBase obj)
	{
		return (CornerRadius)obj.GetValue(BorderCornerRadiusProperty);
	}

	public static void SetBorderCornerRadius(ButtonBase obj, CornerRadius value)
	{
		obj.SetValue(BorderCornerRadiusProperty, value);
	}
}
