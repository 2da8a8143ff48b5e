/*
 * Makes a window's closing depend on its data context when that context implements IRequestClose.
 * The Closing handler cancels the close and asks CanClose; when that succeeds it clears the
 * autosave path, then on the UI thread unhooks itself, hides any open MahApps dialogs and calls
 * Close again. A RequestClose event from the data context also calls Close, which goes through the
 * same check. Subscriptions follow DataContextChanged, and the current context is hooked on attach
 * and unhooked on detach.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using INPUT.Lib;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Behaviors;

public class PreventCloseBehavior : Behavior<Window>
{
    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.Closing += AssociatedObjectOnClosing;
        AssociatedObject.DataContextChanged += AssociatedObjectOnDataContextChanged;

        // DataContextChanged fires only for later changes, so the context already present when the
        // behavior attaches is subscribed here.
        ProcessDataContext(oldValue: null, AssociatedObject.DataContext as IRequestClose);
    }

    protected override void OnDetaching()
    {
        AssociatedObject.Closing -= AssociatedObjectOnClosing;
        AssociatedObject.DataContextChanged -= AssociatedObjectOnDataContextChanged;

        ProcessDataContext(AssociatedObject.DataContext as IRequestClose, newValue: null);

        base.OnDetaching();
    }

    private ILogger<PreventCloseBehavior> Logger { get; } = Locator.GetRequiredService<ILogger<PreventCloseBehavior>>();

    private IAutoSaveRestoreService AutoSaveRestoreService { get; } = Locator.GetRequiredService<IAutoSaveRestoreService>();

    private void AssociatedObjectOnClosing(object sender, CancelEventArgs cancelEventArgs)
    {
        AssociatedObjectOnClosingImpl(cancelEventArgs);
    }

    /// <summary>
    /// WPF reads Cancel when the handler returns at its first await, so Cancel must be set before
    /// CanClose is awaited; a data context that is not IRequestClose leaves the close alone.
    /// </summary>
    private async void AssociatedObjectOnClosingImpl(CancelEventArgs cancelEventArgs)
    {
        if (AssociatedObject.DataContext is IRequestClose dataContext)
        {
            cancelEventArgs.Cancel = true;

            // ConfigureAwait(false) lets the continuation run off the UI thread, which is why the
            // window work below goes through Dispatcher.InvokeAsync.
            if (await dataContext.CanClose().ConfigureAwait(continueOnCapturedContext: false))
            {
                // All is good so allow close, so clear the autosave timer
                AutoSaveRestoreService.AutoSavePath = null;

                await Dispatcher.InvokeAsync(async () =>
                {
                    // stop intercepting the close so the final Close call goes through
                    AssociatedObject.Closing -= AssociatedObjectOnClosing;

                    try
                    {
                        if (AssociatedObject is MetroWindow metroWindow)
                        {
                            BaseMetroDialog? currentDialog = await DialogManager.GetCurrentDialogAsync<BaseMetroDialog>(metroWindow).ConfigureAwait(true);

                            // Dialogs are hidden one at a time, re-querying the top one, until
                            // none remains.
                            while (currentDialog is not null)
                            {
                                await DialogManager.HideMetroDialogAsync(metroWindow, currentDialog, new MetroDialogSettings() { AnimateHide = false }).ConfigureAwait(true);

                                currentDialog = await DialogManager.GetCurrentDialogAsync<BaseMetroDialog>(metroWindow).ConfigureAwait(true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex, Resources.AssociatedObjectOnClosingImplFailed_ErrorMessage);
                        throw;
                    }
                    finally
                    {
                        // Runs even when hiding a dialog fails; because the Closing handler was
                        // removed first, this Close is not cancelled again.
                        AssociatedObject.Close();
                    }
                });
            }
        }
    }

    private void AssociatedObjectOnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        ProcessDataContext(e.OldValue as IRequestClose, e.NewValue as IRequestClose);
    }

    private void ProcessDataContext(IRequestClose? oldValue, IRequestClose? newValue)
    {
        if (oldValue != null)
        {
            oldValue.RequestClose -= DataContextOnRequestClose;
        }

        if (newValue != null)
        {
            newValue.RequestClose += DataContextOnRequestClose;
        }
    }

    private void DataContextOnRequestClose(object? sender, EventArgs eventArgs)
    {
        AssociatedObject.Close();
    }
}
