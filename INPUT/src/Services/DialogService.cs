/*
 * Shows the app's file, folder, input, message and custom dialogs on top of the main window. Each
 * call is routed through the dispatcher so the native file pickers and MahApps dialogs are created
 * on that thread. A static counter of open dialogs, kept with Interlocked, decides when an
 * IsShowingDialogMessage is broadcast. The class also listens for ShowDialogMessage and shows it
 * as a plain message. The folder picker writes the chosen folder back into the workflow options,
 * and later pickers start there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using CommunityToolkit.Mvvm.Messaging;
using IDispatcher = INPUT.Interfaces.IDispatcher;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Services;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels;
using INPUT.ViewModels.Dialogs;
using INPUT.Views.Dialogs;
using INPUT.Lib.Utilities;
using IApp = INPUT.Interfaces.IApp;
using MessageDialog = INPUT.Views.Dialogs.MessageDialog;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using INPUT.Services.Workflows;

namespace INPUT.Services
{
    public class DialogService : IDialogService, ICoreDialogService, IRecipient<ShowDialogMessage>
    {
        private readonly Lazy<IApp> _App;
        private readonly IServiceProvider _Provider;
        private readonly IWriteableOptions<WorkflowOptions> _Settings;
        private readonly ILocalizer _StringLocalizer;
        private readonly IDispatcher _Dispatcher;
        private readonly IMessenger _Messenger;

        /// <summary>
        /// Static, so the count is shared by every instance; only ShowDialog and
        /// GetStringInputAsync change it.
        /// </summary>
        private static int _OpenDialogCount;

        /// <summary>
        /// Null when the main window is not a MetroWindow, and every dialog method checks for that
        /// before showing anything.
        /// </summary>
        private MetroWindow CurrentWindow => _App.Value.MainWindow as MetroWindow;

        public DialogService(Lazy<IApp> app, IServiceProvider provider, IWriteableOptions<WorkflowOptions> settings, ILocalizer stringLocalizer, IDispatcher dispatcher, IMessenger messenger)
        {
            _App = app ?? throw new ArgumentNullException(nameof(app));
            _Provider = provider ?? throw new ArgumentNullException(nameof(provider));
            _Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
            _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));

            // Subscribes this instance to every IRecipient interface it implements, here
            // ShowDialogMessage, which arrives at Receive.
            _Messenger.RegisterAll(this);
        }

        public Task<string> GetFileSavePath(DialogData dialogData)
        {
            ArgumentNullException.ThrowIfNull(dialogData, nameof(dialogData));

            // Runs the whole dialog through the dispatcher, and the task completes with the chosen
            // path, or with null when the user does not press OK.
            return _Dispatcher.InvokeAsync(() =>
            {
                return Impl(dialogData);

                string Impl(DialogData localDialogData)
                {
                    using var dialog = new CommonSaveFileDialog
                    {
                        Title = _StringLocalizer.GetString(LocalizationKey.Dialog_Save_Text),
                        DefaultExtension = localDialogData.DefaultExtension,
                        InitialDirectory = localDialogData.InitialDirectory ?? _Settings.CurrentValue.DefaultOutputDirectory,
                        DefaultFileName = localDialogData.FileName,
                        RestoreDirectory = true,
                        ShowHiddenItems = true
                    };
                    AddFilters(localDialogData, dialog);

                    if (dialog.ShowDialog() != CommonFileDialogResult.Ok)
                    {
                        return null;
                    }

                    return dialog.FileName;
                }
            });
        }

        public FileInfo GetFileFromUser(DialogData dialogData)
        {
            // The iterator is lazy, so the picker only opens when FirstOrDefault pulls from it
            // inside Invoke; if the user cancels, the sequence is empty and the result is null.
            return _Dispatcher.Invoke(() => GetFilesFromUserImplementation(dialogData, false).FirstOrDefault());
        }

        public IList<FileInfo> GetFilesFromUser(DialogData dialogData)
        {
            // ToArray enumerates inside Invoke, so the picker runs on the dispatcher thread;
            // cancelling gives an empty array, not null.
            return _Dispatcher.Invoke(() => GetFilesFromUserImplementation(dialogData, true).ToArray());
        }

        /// <summary>
        /// Being an iterator, even the null check and the dialog creation are deferred until the
        /// first MoveNext. The using-declared dialog is disposed when enumeration ends or its
        /// enumerator is disposed.
        /// </summary>
        private IEnumerable<FileInfo> GetFilesFromUserImplementation(DialogData dialogData, bool allowMultiSelect)
        {
            ArgumentNullException.ThrowIfNull(dialogData, nameof(dialogData));
            using var dialog = new CommonOpenFileDialog
            {
                DefaultExtension = string.Empty,
                EnsureFileExists = true,
                InitialDirectory = dialogData.InitialDirectory ?? _Settings.CurrentValue.DefaultOutputDirectory,
                RestoreDirectory = true,
                Multiselect = allowMultiSelect
            };
            AddFilters(dialogData, dialog);
            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                // In multi-select mode every chosen path is yielded and the single FileName branch
                // is skipped.
                if (allowMultiSelect && dialog.FileNames is not null && dialog.FileNames.Any())
                {
                    foreach (var filePath in dialog.FileNames)
                    {
                        yield return new FileInfo(filePath);
                    }
                    yield break;
                }
                if (!allowMultiSelect && !string.IsNullOrWhiteSpace(dialog.FileName))
                {
                    yield return new FileInfo(dialog.FileName);
                }
            }
        }

        public DirectoryInfo GetDirectoryFromUser(string selectedPath = null)
        {
            return _Dispatcher.Invoke(() =>
            {
                return Impl();

                DirectoryInfo Impl()
                {
                    // Picks the first non-empty candidate in order. For example, with selectedPath
                    // null and LastSelectedDirectory empty, the configured DefaultOutputDirectory
                    // is used if set, otherwise the Desktop path. Only null and empty are skipped,
                    // so a whitespace-only value is still chosen.
                    var path = new[]
                          {
                            selectedPath,
                            _Settings.CurrentValue.LastSelectedDirectory,
                            _Settings.CurrentValue.DefaultOutputDirectory,
                            Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
                        }
                        .FirstOrDefault(x => !string.IsNullOrEmpty(x));

                    var directoryInfo = new DirectoryInfo(path);

                    using var dialog = new CommonOpenFileDialog
                                       {
                                           Title = string.Empty,
                                           DefaultExtension = string.Empty,
                                           InitialDirectory = directoryInfo.FullName,
                                           DefaultFileName = string.Empty,
                                           RestoreDirectory = true,
                                           ShowHiddenItems = true,
                                           IsFolderPicker = true
                                       };
                    if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        if (!string.IsNullOrWhiteSpace(dialog.FileName))
                        {
                            // Saves the chosen folder so the next call without selectedPath opens
                            // there.
                            _Settings.Update(x => x.LastSelectedDirectory = dialog.FileName);
                            return new DirectoryInfo(dialog.FileName);
                        }
                    }

                    // Reached on cancel or an empty selection.
                    return null;
                }
            });
        }

        public void Show<TWindow>() where TWindow : System.Windows.Window
        {
            // The window comes from the service provider, so its type must be registered there; it
            // opens non-modally, owned by the main window.
            var window = _Provider.GetRequiredService<TWindow>();
            window.Owner = CurrentWindow;
            window.Show();
        }

        /// <summary>
        /// Completes with false when there is no MetroWindow to host the dialog; otherwise with the
        /// result that WaitForCloseAsync reports.
        /// </summary>
        public Task<bool> ShowDialog<TDialog>(TDialog dialogViewModel = null) where TDialog : class, IDialogViewModel
        {
            return _Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    // Called before the counter is raised, so it broadcasts true only when no
                    // other counted dialog is open.
                    DialogOpening();

                    var currentWindow = CurrentWindow;
                    if (currentWindow == null)
                    {
                        return false;
                    }

                    Interlocked.Increment(ref _OpenDialogCount);

                    // When no view model is passed, one is resolved from the service provider.
                    dialogViewModel ??= _Provider.GetRequiredService<TDialog>();

                    ForceWindowOnScreen();

                    var dialog = new Dialog
                    {
                        DataContext = dialogViewModel
                    };

                    await currentWindow.ShowMetroDialogAsync(dialog).ConfigureAwait(false);

                    // The close wait starts before loading, so a dialog closed while still loading
                    // is noticed.
                    var waitForCloseTask = dialog.WaitForCloseAsync();

                    var cancellationManager = new CancellationManager();

                    // Only DialogViewModel instances get OnLoadAsync. The method waits for
                    // whichever of loading or closing ends first, and the wait does not rethrow a
                    // failed load.
                    if (dialogViewModel is DialogViewModel viewModel)
                    {
                        var onLoadTask = viewModel.OnLoadAsync(cancellationManager.GetNextToken());

                        await Task.WhenAny(waitForCloseTask, onLoadTask).ConfigureAwait(false);
                    }

                    // Runs after the first of loading or closing finishes, so the token given to
                    // OnLoadAsync is cancelled even if loading is still running when the dialog
                    // closes.
                    cancellationManager.Cancel();

                    var result = await waitForCloseTask.ConfigureAwait(false);

                    // ConfigureAwait(false) above may resume off the dispatcher thread, so hiding
                    // is sent back through the dispatcher.
                    await _Dispatcher.InvokeAsync(() => currentWindow.HideMetroDialogAsync(dialog)).ConfigureAwait(false);

                    // Lowered before the finally block, so DialogClosing sees the count without
                    // this dialog. For example, one dialog open gives 1 to 0 and a false
                    // broadcast; a nested one gives 2 to 1 and nothing is sent.
                    Interlocked.Decrement(ref _OpenDialogCount);

                    return result;
                }
                finally
                {
                    DialogClosing();
                }
            });
        }

        public Task<string> GetStringInputAsync(string title, string message, string defaultValue = null)
        {
            return _Dispatcher.InvokeAsync(() =>
            {
                // Null arguments become empty strings before they reach the MahApps input dialog.
                return Impl(title ?? string.Empty, message ?? string.Empty, defaultValue ?? string.Empty);

                async Task<string> Impl(string localTitle, string localMessage, string localDefaultValue)
                {
                    try
                    {
                        DialogOpening();

                        var currentWindow = CurrentWindow;
                        if (currentWindow == null)
                        {
                            return string.Empty;
                        }

                        Interlocked.Increment(ref _OpenDialogCount);

                        // ConfigureAwait(true) keeps the continuation on the dispatcher context,
                        // so the decrement and DialogClosing run there.
                        var result = await currentWindow.ShowInputAsync(localTitle, localMessage, new MetroDialogSettings
                        {
                            DefaultText = localDefaultValue,
                            AffirmativeButtonText = _StringLocalizer.GetString(LocalizationKey.Dialog_OkButton_Text),
                            NegativeButtonText = _StringLocalizer.GetString(LocalizationKey.Cancel_Button_Text)
                        }).ConfigureAwait(true);

                        Interlocked.Decrement(ref _OpenDialogCount);

                        // A null result becomes an empty string, so callers never receive null.
                        return result ?? string.Empty;
                    }
                    finally
                    {
                        DialogClosing();
                    }
                }
            });
        }

        [SuppressMessage("Reliability", "SS003:Close asynchronous method name with \"Async\"", Justification = "Does not need async version.")]
        public async Task ShowMessageAsync(string title, string message)
        {
            ForceWindowOnScreen();

            // Because settings are passed, the overload below skips its OK/No/Cancel defaults and
            // only the affirmative button is shown.
            var settings = new MetroDialogSettings
            {
                ColorScheme = MetroDialogColorScheme.Theme
            };

            await ShowMessageAsync(title, message, MessageDialogStyle.Affirmative, settings);
        }

        private void DialogOpening()
        {
            // Both helpers send only while the counter is zero, so nested counted dialogs produce
            // one true and one false.
            if (!IsDialogDisplayed)
            {
                _Messenger.Send(new IsShowingDialogMessage(true));
            }
        }

        private void DialogClosing()
        {
            if (!IsDialogDisplayed)
            {
                _Messenger.Send(new IsShowingDialogMessage(false));
            }
        }

        /// <summary>
        /// async void, so callers of the messenger do not wait for the message to be dismissed.
        /// </summary>
        public async void Receive(ShowDialogMessage message)
        {
            await ShowMessageAsync(message.Title, message.Message).ConfigureAwait(false);
        }

        /// <summary>
        /// True while any dialog shown through ShowDialog or GetStringInputAsync is open; message
        /// dialogs are not counted.
        /// </summary>
        public static bool IsDialogDisplayed => _OpenDialogCount > 0;

        private void ForceWindowOnScreen()
        {
            // Synchronous Invoke, and nothing is done when the main window is not a MetroWindow.
            _Dispatcher.Invoke(() =>
            {
                var currentWindow = CurrentWindow;
                if (currentWindow != null)
                {
                    currentWindow.MoveWindowOnScreen();
                }
            });
        }

        public Task ShowErrorAsync(string title, string message, params string[] suggestions)
        {
            // Wraps the text and suggestions in a single ExecutionError shown by the workflow
            // errors dialog; the bool result is exposed only as a plain Task.
            return ShowDialog(new WorkflowErrorsViewModel(new Execution.ExecutionError(title, message, suggestions), null, null));
        }

        public Task<MessageDialogResult> ShowMessageAsync(string title, string message, MessageDialogStyle style, MetroDialogSettings settings = null)
        {
            return _Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    DialogOpening();

                    var currentWindow = CurrentWindow;
                    if (currentWindow == null)
                    {
                        // With no MetroWindow the task completes with the enum's default value and
                        // no dialog is shown.
                        return default;
                    }

                    ForceWindowOnScreen();

                    // These button texts apply only when the caller passes no settings; the style
                    // then decides which of them are visible.
                    settings ??= new MetroDialogSettings
                    {
                        AffirmativeButtonText = _StringLocalizer.GetString(LocalizationKey.Dialog_OkButton_Text),
                        NegativeButtonText = _StringLocalizer.GetString(LocalizationKey.Dialog_NoButton_Text),
                        FirstAuxiliaryButtonText = _StringLocalizer.GetString(LocalizationKey.Cancel_Button_Text),
                        ColorScheme = MetroDialogColorScheme.Theme
                    };

                    var messageDialog = new MessageDialog(currentWindow, settings)
                    {
                        ButtonStyle = style,
                        Title = title,
                        Message = message
                    };

                    await currentWindow.ShowMetroDialogAsync(messageDialog, settings).ConfigureAwait(true);

                    // Completes when a button is pressed, and its result becomes the task's result
                    // after the dialog is hidden.
                    var result = await messageDialog.WaitForButtonPressAsync().ConfigureAwait(true);

                    await currentWindow.HideMetroDialogAsync(messageDialog, settings).ConfigureAwait(true);

                    return result;
                }
                finally
                {
                    DialogClosing();
                }
            });
        }

        private void AddFilters(DialogData dialogData, CommonFileDialog dialog)
        {
            // Caller filters are added in their given order, before the optional all-files entry.
            dialogData.Filters.ForEach(x => dialog.Filters.Add(new CommonFileDialogFilter(x.Description, x.Extension)));
            if (dialogData.IncludeAllFilesFilter)
            {
                // When requested, the all-files filter is always added last, with pattern "*.*".
                dialog.Filters.Add(new CommonFileDialogFilter(_StringLocalizer.GetString(LocalizationKey.Dialog_AllFiles_Text), "*.*"));
            }
        }
    }
}
