/*
 * Provides the main window's project prompts and handles the save and load project messages. Both
 * prompt methods first redock panes, then show a localized warning dialog and return the button
 * the user chose. A save message autosaves the current project. A load message may show the
 * drop-project prompt, save the open project, and only then load the new file.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Licensing;
using INPUT.Lib;
using INPUT.Lib.Messages;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.ViewModels.NarrativeReport;
using MahApps.Metro.Controls.Dialogs;

namespace INPUT.ViewModels;

public sealed partial class MainWindowViewModel : ObservableRecipient, IRequestClose, IRecipient<LoadProjectMessage>, IRecipient<OpenMoreActionsMessage>, IRecipient<NewProjectMessage>, IRecipient<SaveProjectMessage>, IRecipient<InvalidOutputNodeMessage>, IRecipient<InvalidInputNodeForOutput>, IRecipient<LicenseUpdatedMessage>, IRecipient<RequestTabChangeMessage>, IRecipient<ProjectItemChangedMessage>, IRecipient<RequestReportMessage>, IRecipient<PreviewReportMessage>, IRecipient<InterrogatedFileRemovedMessage>, IRecipient<RequestInterrogateMessage>, IRecipient<DiskFullMessage>
{
    /// <summary>
    /// Asks whether to save the open project using a Yes/No/Cancel dialog. Cancel and dismissing
    /// the dialog both come back as Canceled. When FromCreateCourt is true, an extra localized
    /// paragraph is added after a blank line.
    /// </summary>
    private async Task<MessageDialogResult> AskSaveProject(bool FromCreateCourt = false)
    {
        RedockPanes();

        // With no project open, the project name placeholder is filled with an empty string.
        string dialogText = _StringLocalizer.GetString(Properties.LocalizationKey.MainWindow_Dialog_SaveProject_Body_Text, CurrentProject?.Name ?? string.Empty);
        if (FromCreateCourt is true)
        {
            dialogText += Environment.NewLine + Environment.NewLine + _StringLocalizer.GetString(Properties.LocalizationKey.MainWindow_Dialog_CourtSaveProject_Body_Text);
        }

        return await _DialogService.ShowMessageAsync(
            _StringLocalizer.GetString(Properties.LocalizationKey.MainWindow_Dialog_Warning_Title_Text),
            dialogText,
            MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary,
            new()
            {
                AffirmativeButtonText = _StringLocalizer.GetString(Properties.LocalizationKey.Dialog_YesButton_Text),
                NegativeButtonText = _StringLocalizer.GetString(Properties.LocalizationKey.Dialog_NoButton_Text),
                FirstAuxiliaryButtonText = _StringLocalizer.GetString(Properties.LocalizationKey.Cancel_Button_Text),
                ColorScheme = MetroDialogColorScheme.Theme,
                DialogResultOnCancel = MessageDialogResult.Canceled
            }).ConfigureAwait(false);
    }

    /// <summary>
    /// Offers only "save and clear" or Cancel, so callers get Affirmative, Negative or Canceled but
    /// never an auxiliary result.
    /// </summary>
    private async Task<MessageDialogResult> AskProjectDropped()
    {
        RedockPanes();

        string dialogText = _StringLocalizer.GetString(Properties.LocalizationKey.MainWindow_Dialog_DropProject_Body_Text);
        return await _DialogService.ShowMessageAsync(
            _StringLocalizer.GetString(Properties.LocalizationKey.MainWindow_Dialog_Warning_Title_Text),
            dialogText,
            MessageDialogStyle.AffirmativeAndNegative,
            new()
            {
                AffirmativeButtonText = _StringLocalizer.GetString(Properties.LocalizationKey.Dialog_SaveAndClearButton_Text),
                NegativeButtonText = _StringLocalizer.GetString(Properties.LocalizationKey.Cancel_Button_Text),
                ColorScheme = MetroDialogColorScheme.Theme,
                DialogResultOnCancel = MessageDialogResult.Canceled
            }).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs as an async void handler, so the sender does not wait for the autosave to complete.
    /// </summary>
    public async void Receive(SaveProjectMessage message)
    {
        await _ProjectSaveService.AutoSave(CurrentProject).ConfigureAwait(false);
    }

    public async void Receive(LoadProjectMessage message)
    {
        var projectFile = message.ProjectFile;
        // Only files with a project extension are handled, compared case-insensitively; any
        // other path is ignored and the open project stays as it is.
        if (Projects.ProjectViewModel.AllExtensions.Contains(projectFile.Extension, StringComparer.OrdinalIgnoreCase))
        {
            // No prompt or save happens when no project is open or when the file is the open
            // project's own path. In those cases the file is loaded straight away.
            if (CurrentProject is not null && CurrentProject.ProjectFilePath != projectFile.FullName)
            {
                var response = await AskProjectDropped().ConfigureAwait(false);
                // Only Affirmative goes on to the save and load. Negative, Canceled and any other
                // result leave the current project open.
                if (response == MessageDialogResult.Negative || response != MessageDialogResult.Affirmative)
                {
                    return;
                }

                // Saves the current project to its existing path, and the save finishes before the
                // new file is loaded.
                await _ProjectSaveService.SaveProject(CurrentProject, CurrentProject.ProjectFilePath, false).ConfigureAwait(false);
            }

            await LoadProject(projectFile).ConfigureAwait(false);
        }
    }
}
