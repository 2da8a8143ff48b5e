/*
 * Project-level commands of the main window view model: saving, uploading, switching views,
 * editing project settings and showing the terms and conditions. Saving and uploading hand the
 * work to injected services. Navigation creates each view model once through the service provider
 * and caches it. The settings dialog writes a changed time zone back to the current project, marks
 * it modified and broadcasts a message so other recipients can react.
 */
using CommunityToolkit.Mvvm.Input;
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Lib.Messages;
using INPUT.Licensing;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Tabs;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels;

/// <summary>
///     Main view model for the application's main presentation.
/// </summary>
#pragma warning disable CS8618
public sealed partial class MainWindowViewModel : ObservableRecipient, IRequestClose,
    IRecipient<LoadProjectMessage>,
    IRecipient<OpenMoreActionsMessage>, IRecipient<NewProjectMessage>,
    IRecipient<SaveProjectMessage>, IRecipient<InvalidOutputNodeMessage>,
    IRecipient<InvalidInputNodeForOutput>, IRecipient<LicenseUpdatedMessage>, IRecipient<RequestTabChangeMessage>,
    IRecipient<ProjectItemChangedMessage>, IRecipient<NarrativeReport.RequestReportMessage>,
    IRecipient<PreviewReportMessage>,
    IRecipient<InterrogatedFileRemovedMessage>, IRecipient<RequestInterrogateMessage>, IRecipient<DiskFullMessage>
#pragma warning restore CS8618
{
    private async Task SaveProjectAsAsync()
    {
        // Passes an empty path where SaveProjectAsync passes the project's stored file path; that
        // argument is the only difference between the two saves.
        await _ProjectSaveService.SaveProject(CurrentProject, string.Empty, false).ConfigureAwait(false);
    }

    [RelayCommand]
    private async Task SaveProjectAsync()
    {
        await _ProjectSaveService.SaveProject(CurrentProject, CurrentProject.ProjectFilePath, false).ConfigureAwait(false);
    }

    private async void NavigateToView(Type viewType)
    {
        // A view model is resolved from the service provider only on a cache miss and then stored
        // by type, so later navigations reuse the same instance and its state.
        if (!Views.TryGetValue(viewType, out var view))
        {
            view = _ServiceProvider.GetRequiredService(viewType) as ObservableObject
                   ?? throw new ArgumentException("View type " + viewType.FullName + " is not a view model.", nameof(viewType));
            _Views[viewType] = view;

            // Workflows load only when a workflow tab view model is first created; returning to a
            // cached one skips the load.
            if (view is WorkflowTabViewModel)
            {
                await _WorkflowManager.LoadWorkflowsAsync().ConfigureAwait(false);
            }
        }

        // The page view is tracked only for view types with a non-empty description, while
        // TrackTelemetry runs on every navigation.
        var description = TypeMixins.GetDescription(view.GetType());
        if (!string.IsNullOrEmpty(description))
        {
            _Telemetry.TrackPageView(description);
        }

        TrackTelemetry(view);
        CurrentView = view;
    }

    private async Task OpenProjectSettingsAsync()
    {
        var settings = _ServiceProvider.GetRequiredService<ProjectSettingsManagerViewModel>();
        settings.ProjectName = string.IsNullOrEmpty(CurrentProject.Name)
            ? _StringLocalizer.GetString(LocalizationKey.InterrogateTab_Unknown_Text)
            : CurrentProject.Name;

        try
        {
            // A missing time zone id becomes an empty string; an id that is not found falls back
            // to the local time zone and the error is logged.
            settings.SelectedTimeZone = TimeZoneInfo.FindSystemTimeZoneById(CurrentProject.UserTimeZoneId ?? "");
        }
        catch (TimeZoneNotFoundException ex)
        {
            Logger.LogError(ex, "Time zone {TimeZoneId} was not found, using {LocalTimeZone}",
                CurrentProject.UserTimeZoneId, TimeZoneInfo.Local.DisplayName);
            settings.SelectedTimeZone = TimeZoneInfo.Local;
        }

        _Telemetry.TrackPageView("Project Settings");

        // Cancelling the dialog leaves the project unchanged and sends nothing.
        if (!await _DialogService.ShowDialog(settings))
        {
            return;
        }

        var currentTimeZoneId = CurrentProject.UserTimeZoneId;
        // Ids are compared ordinally, and an unchanged zone neither marks the project modified nor
        // sends the message. A null stored id always counts as a change, so the first confirmed
        // dialog stores the selected id even if it is the local zone.
        if (currentTimeZoneId != null && currentTimeZoneId.Equals(settings.SelectedTimeZone.Id, StringComparison.Ordinal))
        {
            return;
        }

        CurrentProject.UserTimeZoneId = settings.SelectedTimeZone.Id;
        CurrentProject.IsModified = true;
        Logger.LogInformation("Project time zone changed to {TimeZone}", settings.SelectedTimeZone.DisplayName);
        Messenger.Send<ProjectSettingsChangedMessage>();
    }

    private async Task ShowTermsAndConditionsAsync()
    {
        _Telemetry.TrackPageView("Terms and Conditions");

        bool accepted;
        // The terms are shown repeatedly until accepted. Declining asks for confirmation: an
        // affirmative answer shuts the application down through the dispatcher and returns, and
        // any other answer shows the terms again.
        do
        {
            accepted = await _TermsAndConditions.ShowTermsAndConditions();
            if (!accepted)
            {
                var result = await _DialogService.ShowMessageAsync(
                    _StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_TermsConfirmation_Title),
                    _StringLocalizer.GetString(LocalizationKey.MainWindow_Dialog_TermsConfirmation_Message),
                    MessageDialogStyle.AffirmativeAndNegative, null);

                if (result == MessageDialogResult.Affirmative)
                {
                    _Dispatcher.Invoke(new Action(_App.Shutdown));
                    Logger.LogTrace("Terms and conditions declined, shutting down");
                    return;
                }
            }
        } while (!accepted);
    }

    [RelayCommand]
    private async Task UploadProjectAsync()
    {
        // No project is passed here, unlike the save commands.
        await _ProjectUploadService.UploadProject().ConfigureAwait(false);
    }
}
