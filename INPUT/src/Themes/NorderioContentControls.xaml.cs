/*
 * Closes the nearest enclosing Popup when Escape is pressed inside it, unless the key was already
 * handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using INPUT.Utilities;

namespace INPUT.Themes;

public partial class NorderioContentControls
{
	private void Popup_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.Handled || e.Key != Key.Escape)
		{
			return;
		}
		if (sender is not DependencyObject dependencyObject)
		{
			return;
		}
		Popup popup = dependencyObject.FindAncestor<Popup>(null, true);
		if (popup != null)
		{
			// SetCurrentValue keeps any binding or style on IsOpen rather than overriding it.
			popup.SetCurrentValue(Popup.IsOpenProperty, false);
		}
	}
}
