/*
 * Declares the dialog operations the app uses: text prompts, styled message boxes, opening a
 * window by type, directory and file pickers, and showing dialog view models, on top of the core
 * dialog service. The default ShowDialog overload builds the view model through dependency
 * injection, lets the caller configure it, then passes it to the other ShowDialog overload.
 */
using System.IO;
using INPUT.ViewModels.Dialogs;
using INPUT.Lib;
using System.Collections.Generic;
using System.Threading.Tasks;
using INPUT.Models;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;

namespace INPUT.Interfaces;

public interface IDialogService : INPUT.Lib.Services.ICoreDialogService
{
	Task<string> GetStringInputAsync(string title, string message, string defaultValue = null);

    Task<MessageDialogResult> ShowMessageAsync(
		string title,
		string message,
		MessageDialogStyle style,
		MetroDialogSettings settings = null);

	void Show<TWindow>() where TWindow : Window;

	DirectoryInfo GetDirectoryFromUser(string path = null);

	Task<string> GetFileSavePath(DialogData dialogData);

	FileInfo GetFileFromUser(DialogData dialogData);

	IList<FileInfo> GetFilesFromUser(DialogData dialogData);

	Task<bool> ShowDialog<TDialog>(TDialog dialog = null)
		where TDialog : class, IDialogViewModel;
		
	async Task<bool> ShowDialog<TDialog>(Action<TDialog> setup, IServiceProvider provider = null)
		where TDialog : class, IDialogViewModel
	{
		// With no provider given, this falls back to Locator, which throws if no provider is
		// registered or none supplies IServiceProvider.
		provider ??= Locator.GetRequiredService<IServiceProvider>();
		// ActivatorUtilities fills constructor parameters from the provider, so TDialog itself
		// need not be registered.
		TDialog dialog = ActivatorUtilities.CreateInstance<TDialog>(provider);
		setup(dialog);
		return await ShowDialog(dialog).ConfigureAwait(continueOnCapturedContext: false);
	}
}
