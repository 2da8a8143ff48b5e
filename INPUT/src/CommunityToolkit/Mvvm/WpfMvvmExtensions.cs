/*
 * Provides a cached WPF design-mode flag, plus extension methods that raise a relay command's
 * CanExecuteChanged notification through an IDispatcher, either blocking or awaitable.
 */
using INPUT.Interfaces;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace CommunityToolkit.Mvvm;

public static class WpfMvvmExtensions
{
	private static bool GetIsInDesignMode()
	{
		// Reads the property's default metadata for FrameworkElement rather than any element
		// instance, so no UI object is needed.
		return (bool)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(FrameworkElement)).Metadata.DefaultValue;
	}

	/// <summary>
	/// Evaluated once, when the type initializes.
	/// </summary>
	public static bool IsInDesignMode { get; } = GetIsInDesignMode();

	internal static void DispatchCanExecuteChanged(this CommunityToolkit.Mvvm.Input.IRelayCommand command, IDispatcher dispatcher)
	{
		dispatcher.Invoke(command.NotifyCanExecuteChanged);
	}

	internal static async Task DispatchCanExecuteChangedAsync(this CommunityToolkit.Mvvm.Input.IRelayCommand command, IDispatcher dispatcher)
	{
		// ConfigureAwait(false) means the code after this await does not need the caller's
		// captured context.
		await dispatcher.InvokeAsync(command.NotifyCanExecuteChanged).ConfigureAwait(false);
	}
}
