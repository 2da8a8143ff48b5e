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
        // A complete dialog has nothing to ask about, so closing goes ahead without showing it.
        if (dialog.IsComplete)
        {
            return true;
        }

        RedockPanes();
        var result = await _DialogService.ShowDialog(dialog);

        // False means the user cancelled, and nothing has been saved.
        if (!result)
            return false;

        // Only items that are both ticked and still modified are written. Any other item kind is
        // skipped silently.
        foreach (var item in dialog.Items.Where(x => x.IsSelected && x.IsModified))
        {
            if (item.Item is WorkflowViewModel workflow)
            {
                await _WorkflowManager.OverwriteWorkflow(workflow);
            }
            else if (item.Item is ProjectViewModel project)
            {
                await _ProjectSaveService.SaveProject(project, project.ProjectFilePath, false);
            }
        }

        return true;
    }

    /// <summary>
    /// As an async void handler, any exception from loading is raised on the synchronization
    /// context instead of reaching the message sender.
    /// </summary>
    public async void Receive(LoadProjectMessage message)
    {
        var projectFile = message.ProjectFile;
        IsProjectLoading = true;

        try
        {
            // The save prompt appears only when the project is modified and has at least one file
            // group. A modified but empty project is replaced without asking.
            if (CurrentProject.IsModified && _FileList.FileGroups.Count > 0)
            {
                await _Dispatcher.InvokeAsync(async () =>
                {
                    await _MessageManager.SendToSpecifiedRecipientsAsync(new SaveProjectMessage { Content = Resources.Strings.Close_Current_Project_Question });
                });

                // The requested project is not loaded on this path; only the save prompt is sent,
                // and the finally block still clears the loading flag.
                return;
            }

            // Because of ConfigureAwait(false), the finally block may run off the UI thread, so
            // IsProjectLoading can be cleared from a background thread.
            await LoadProject(projectFile).ConfigureAwait(false);
        }
        finally
        {
            IsProjectLoading = false;
        }
    }

    public async void Receive(NewProjectMessage message)
    {
        await NewProject().ConfigureAwait(false);
    }

    private async void OnDiskFull()
    {
        var title = _StringLocalizer.GetString(LocalizationKey.Dialog_DiskFull_Title);
        var message = _StringLocalizer.GetString(LocalizationKey.Dialog_DiskFull_Message);
        await _DialogService.ShowMessageAsync(title, message).ConfigureAwait(false);
    }

    private async void HandleInvalidOutputNode(InvalidOutputNodeMessage message)
    {
        var title = _StringLocalizer.GetString(LocalizationKey.Invalid_Output_Node_Title_Text);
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
