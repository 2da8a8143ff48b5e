/*
 * Asks the user which modified tabs to save and writes the chosen ones, and shows localized
 * warning dialogs when messages arrive. TrySaveTabsAsync builds a save dialog for the current
 * project. It returns true at once if that dialog has nothing to ask. Otherwise it shows the
 * dialog and saves each selected, modified item through the workflow manager or the project save
 * service. The message receivers either start a new project or turn a message into a localized
 * title and body for the dialog service.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Licensing;
using INPUT.Lib.Messages;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Projects;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;

#nullable disable
namespace INPUT.ViewModels;

public sealed partial class MainWindowViewModel
    : ObservableRecipient, IRequestClose,
        IRecipient<LoadProjectMessage>,
        IRecipient<OpenMoreActionsMessage>,
        IRecipient<NewProjectMessage>,
        IRecipient<SaveProjectMessage>,
        IRecipient<InvalidOutputNodeMessage>,
        IRecipient<InvalidInputNodeForOutput>,
        IRecipient<LicenseUpdatedMessage>,
        IRecipient<RequestTabChangeMessage>,
        IRecipient<ProjectItemChangedMessage>,
        IRecipient<NarrativeReport.RequestReportMessage>,
        IRecipient<PreviewReportMessage>,
        IRecipient<InterrogatedFileRemovedMessage>,
        IRecipient<RequestInterrogateMessage>,
        IRecipient<DiskFullMessage>
{

    private async Task<bool> TrySaveTabsAsync()
    {
        var dialog = SaveDialogFactory(CurrentProject);
        // An already complete dialog means there is nothing to ask, so the caller may go on
        // without the dialog being shown.
        if (dialog.IsComplete)
        {
            return true;
        }

        RedockPanes();
        var result = await _DialogService.ShowDialog(dialog);

        // A false result means the dialog was dismissed, so nothing is saved and the caller gets
        // false.
        if (!result)
            return false;

        // Only items both ticked and modified are written, and items that are neither a workflow
        // nor a project fall through both branches.
        foreach (var item in dialog.Items.Where(x => x.IsSelected && x.IsModified))
        {
            if (item.Item is WorkflowViewModel workflow)
            {
                await _WorkflowManager.OverwriteWorkflow(workflow);
            }
            else if (item.Item is ProjectViewModel project)
            {
                // The project is saved back to its own file path.
                await _ProjectSaveService.SaveProject(project, project.ProjectFilePath, false);
            }
        }

        return true;
    }

    async void IRecipient<NewProjectMessage>.Receive(NewProjectMessage message)
    {
        // Because this receiver is async void, the sender's Send returns once NewProject first
        // awaits, not when it finishes.
        await NewProject().ConfigureAwait(false);
    }

    void IRecipient<DiskFullMessage>.Receive(DiskFullMessage message) => OnDiskFull();

    void IRecipient<InvalidInputNodeForOutput>.Receive(InvalidInputNodeForOutput message) => HandleInvalidInputNodeForOutput(message);

    private async void OnDiskFull()
    {
        var title = _StringLocalizer.GetString(LocalizationKey.Dialog_DiskFull_Title);
        var message = _StringLocalizer.GetString(LocalizationKey.Dialog_DiskFull_Message);
        await _DialogService.ShowMessageAsync(title, message).ConfigureAwait(false);
    }

    private async void HandleInvalidOutputNode(InvalidOutputNodeMessage message)
    {
        var title = _StringLocalizer.GetString(LocalizationKey.Invalid_Output_Node_Title_Text);
        // The node description is formatted into the localized text.
        var imageNodeMessage = _StringLocalizer.GetString(LocalizationKey.Invalid_Output_Node_Image_Text, message.NodeDescription);
        await _DialogService.ShowMessageAsync(title, imageNodeMessage);
    }

    private async void HandleInvalidInputNodeForOutput(InvalidInputNodeForOutput message)
    {
        var title = _StringLocalizer.GetString(LocalizationKey.Invalid_Input_Node_Title_Text);
        var body = _StringLocalizer.GetString(LocalizationKey.Invalid_Input_Node_BaseInputNode_Text, message.NodeDescription);
        await _DialogService.ShowMessageAsync(title, body);
    }
}
