/*
 * When an InputDialog template's root element initializes, finds the template's negative button,
 * affirmative button and text box by name and writes each through reflection into the dialog's
 * member of the same name.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace INPUT.Themes;

public partial class NorderioDialogs
{
	private void InputDialog_RootGrid_Initialized(object? sender, EventArgs e)
	{
		if (!(sender is FrameworkElement frameworkElement))
		{
			return;
		}
		// Unsubscribes first, so the lookup runs only once per element.
		frameworkElement.Initialized -= InputDialog_RootGrid_Initialized;
		InputDialog? dialog = frameworkElement.TemplatedParent as InputDialog;
		if (dialog == null)
		{
			return;
		}
		AttemptDialogButtonStylingFind<Button>("PART_NegativeButton");
		AttemptDialogButtonStylingFind<Button>("PART_AffirmativeButton");
		AttemptDialogButtonStylingFind<TextBox>("PART_TextBox");

		void AttemptDialogButtonStylingFind<T>(string part) where T : DependencyObject
		{
			T val = dialog.FindChild<T>(part);
			if (val == null)
			{
				return;
			}
			// Searches members of any visibility; if none matches, or the match is neither
			// property nor field, the part is left unassigned.
			MemberInfo? memberInfo = dialog.GetType().GetMember(part, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault();
			if (memberInfo is PropertyInfo propertyInfo)
			{
				propertyInfo.SetValue(dialog, val);
			}
			else if (memberInfo is FieldInfo fieldInfo)
			{
				fieldInfo.SetValue(dialog, val);
			}
		}
	}
}
