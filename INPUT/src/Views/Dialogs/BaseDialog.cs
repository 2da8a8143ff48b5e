using System.Windows;
using System.Windows.Controls;

using INPUT.ViewModels.Dialogs;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Base class for dialog views
/// </summary>
public abstract class BaseDialog : UserControl
{
	#region Constructors

	/// <summary>
	/// Constructor
	/// </summary>
	public BaseDialog()
	{
		DataContextChanged += OnDataContextChanged;
	}

	#endregion

	#region Methods - private

	private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		// Unsubscribing from the old view model keeps it from raising close on this view after the
		// data context has moved on.
		if (e.OldValue is IDialogViewModel oldViewModel)
			oldViewModel.Close -= OnCloseRequested;

		// Only data that implements IDialogViewModel is subscribed; any other data context gets no
		// close forwarding.
		if (e.NewValue is IDialogViewModel newViewModel)
			newViewModel.Close += OnCloseRequested;
	}

	/// <summary>
	/// Adapts the event signature to the overridable method, passing the result flag through
	/// unchanged.
	/// </summary>
	private void OnCloseRequested(object sender, bool e)
	{
		OnCloseRequested(e);
	}

	#endregion

	#region Methods - overridable

	/// <summary>
	/// A close action was requested, do any cleanup work here
	/// </summary>
	/// <param name="result">The pressed button</param>
	protected virtual void OnCloseRequested(bool result)
	{
	}

	#endregion
}
