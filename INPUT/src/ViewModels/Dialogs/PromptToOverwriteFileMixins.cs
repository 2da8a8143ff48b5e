using System.Threading.Tasks;
using INPUT.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Properties;
using MahApps.Metro.Controls.Dialogs;

namespace INPUT.ViewModels.Dialogs;

public static class PromptToOverwriteFileMixins
{
    /// <summary>
    /// Asks whether existing output files are overwritten or saved under new names; null when the user cancels.
    /// </summary>
    public static async Task<FileConflictStrategy?> PromptToOverwriteFile(this IDialogService dialogService, ILocalizer localizer)
    {
        // Only the result mapping follows the await, so no UI context is needed to resume.
        var result = await dialogService.ShowMessageAsync(
            localizer.GetString(LocalizationKey.Workflow_Dialog_Warning_Title_Text),
            localizer.GetString(LocalizationKey.Workflow_Dialog_PromptToOverwrite_Text),
            MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary,
            new MetroDialogSettings
            {
                AffirmativeButtonText = localizer.GetString(LocalizationKey.Workflow_Dialog_OverwriteFileButton_Text),
                NegativeButtonText = localizer.GetString(LocalizationKey.Workflow_Dialog_SaveNewButton_Text),
                FirstAuxiliaryButtonText = localizer.GetString(LocalizationKey.Cancel_Button_Text)
            }).ConfigureAwait(false);

        // The cancel button, or any other result such as closing the dialog, maps to null.
        return result switch
        {
            MessageDialogResult.Affirmative => FileConflictStrategy.Overwrite,
            MessageDialogResult.Negative => FileConflictStrategy.MakeUnique,
            _ => null
        };
    }
}
