/*
 * Handles the main window's project lifecycle: opening a project file, replacing the current
 * project with a new blank one, and reloading a PDF into a viewer that is already open. Before
 * opening or creating a project, the code checks whether the current project has unsaved changes,
 * asks the user, and then saves, discards or stops depending on the answer. Loading goes through
 * the project manager, and views learn the outcome through ProjectLoadedMessage broadcasts on the
 * messenger. Any load messages are then shown together in one dialog. IsProjectLoading and
 * IsPDFViewRunning stay true for the length of their operations and are cleared in finally blocks.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Windows;
using System.Net.NetworkInformation;
using INPUT.Properties;
using System.Threading.Tasks;
using INPUT.Messages;
using INPUT.Models;
using INPUT.ViewModels.Workflows;
using INPUT.ViewModels.Mapping.ProjectMap;
using Microsoft.Extensions.Configuration;
using Microsoft.FeatureManagement;
using Microsoft.Web.WebView2.Core;
using CommunityToolkit.Mvvm.Input;
using INPUT.Projects;
using Polly;

using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.IconPacks;
using Esri.ArcGISRuntime.Security;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.DependencyInjection;
using INPUT.ViewModels.Settings;
using INPUT.Lib;
using INPUT.Lib.Messages;
using INPUT.Licensing;
using INPUT.ViewModels.NarrativeReport;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging.Messages;
using INPUT.ViewModels.Interrogate;
using System.ComponentModel.Design;
using ControlzEx.Theming;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Configuration.UserSecrets;
using Velopack;
using Norderio.Partner.Api.Client.Evidence;
using System.Text;
using static INPUT.ViewModels.Nodes.NarrativeReportNode;
using INPUT.Interfaces;
using System.Windows.Media.Media3D;
using MahApps.Metro;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Views.Mapping.ProjectMap;
using static System.Net.Mime.MediaTypeNames;

namespace INPUT.ViewModels
{
    public sealed partial class MainWindowViewModel : ObservableRecipient, IRequestClose,
        IRecipient<LoadProjectMessage>,
        IRecipient<OpenMoreActionsMessage>,
        IRecipient<NewProjectMessage>,
        IRecipient<SaveProjectMessage>,
        IRecipient<InvalidOutputNodeMessage>,
        IRecipient<InvalidInputNodeForOutput>,
        IRecipient<LicenseUpdatedMessage>,
        IRecipient<RequestTabChangeMessage>,
        IRecipient<ProjectItemChangedMessage>,
        IRecipient<RequestReportMessage>,
        IRecipient<PreviewReportMessage>,
        IRecipient<InterrogatedFileRemovedMessage>,
        IRecipient<RequestInterrogateMessage>,
        IRecipient<DiskFullMessage>
    {
        /// <summary>
        /// Acts only when CurrentView is already a PdfViewerViewModel; otherwise it just sets and
        /// clears the flag and opens nothing. The viewer's tab is selected before the document is
        /// loaded into it.
        /// </summary>
        private async Task ShowPdfSmartViewAsync(PdfFileInputNode pdfNode)
        {
            // Prevent duplicate opens
            if (IsPDFViewRunning)
                return;
            // Set before the first await, so a second call that arrives while Load is still
            // running sees the flag and returns.
            IsPDFViewRunning = true;
            try
            {
                var existing = CurrentView as PdfViewerViewModel;
                if (existing != null)
                {
                    TrySelectTab<PdfViewerViewModel>();
                    await existing.Load(pdfNode);
                }
            }
            finally
            {
                // Cleared in finally so that a throwing Load does not block every later call.
                IsPDFViewRunning = false;
            }
        }

        /// <summary>
        /// Loads a project file and broadcasts the result. It does not check IsModified itself;
        /// SaveAndLoadProject does that before calling it.
        /// </summary>
        public async Task LoadProject(FileInfo? projectFile = null)
        {
            // With no argument, the user picks the file. A cancelled dialog gives null and returns
            // before any message is sent, so the current views stay as they are.
            projectFile ??= _DialogService.GetFileFromUser(DialogData.LoadProject);

            if (projectFile is null)
                return;
            // The UI is reset to a blank project before loading, so lists from the previous
            // project are cleared; if the load then returns no project, the previous one is sent
            // again below.
            Messenger.Send(
                 new ProjectLoadedMessage(new ProjectViewModel())
                 { ClearFileList = true });

            var result = await _ProjectManager.LoadProjectAsync(projectFile)
                                              .ConfigureAwait(false);

            // A failed load leaves CurrentProject as it was and sends it again, so the views that
            // got the blank project above show what a save would write.
            if (result.Project is not null)
            {
                CurrentProject = result.Project;
                Messenger.Send(new ProjectLoadedMessage(result.Project));
            }
            else
            {
                Messenger.Send(new ProjectLoadedMessage(CurrentProject));
            }

            // Messages are shown whether or not a project came back, so a successful load can
            // still report notes. All texts go into one dialog, one per line.
            if (result.Messages.Any())
            {
                await _DialogService.ShowMessageAsync(
                    "Project Load",
                    string.Join(Environment.NewLine,
                                   result.Messages.Select(x => x.Text)),
                    MessageDialogStyle.Affirmative,
                    new MetroDialogSettings
                    {
                        AffirmativeButtonText = _StringLocalizer.GetString(LocalizationKey.SaveDialog_CloseButton_Text)
                    });
            }
        }

        /// <summary>
        /// Protects unsaved edits before loading. Affirmative saves first and stops if the save
        /// fails, Negative discards the edits, and any other answer cancels without loading. An
        /// unmodified project loads straight away.
        /// </summary>
        private async Task SaveAndLoadProject(FileInfo? projectFile = null)
        {
            try
            {
                IsProjectLoading = true;

                if (CurrentProject.IsModified)
                {
                    var result = await AskSaveProject(false).ConfigureAwait(false);
                    if (result == MessageDialogResult.Affirmative)
                    {
                        var success = await _ProjectSaveService.SaveProject(
                            CurrentProject,
                            CurrentProject.ProjectFilePath,
                            false).ConfigureAwait(false);

                        if (!success)
                            return;
                    }
                    else if (result != MessageDialogResult.Negative)
                        return;
                }

                await LoadProject(projectFile).ConfigureAwait(false);
            }
            finally
            {
                // Reset in finally, so every early return (a cancel, a failed save or an
                // exception) clears the loading state.
                IsProjectLoading = false;
            }
        }

        /// <summary>
        /// Uses the same save prompt as SaveAndLoadProject, then replaces the current project with
        /// an empty one whose name comes from the localized default.
        /// </summary>
        [RelayCommand]
        public async Task NewProject()
        {
            try
            {
                IsProjectLoading = true;

                if (CurrentProject.IsModified)
                {
                    var result = await AskSaveProject(false).ConfigureAwait(false);
                    if (result == MessageDialogResult.Affirmative)
                    {
                        var success = await _ProjectSaveService.SaveProject(
                            CurrentProject,
                            CurrentProject.ProjectFilePath,
                            false).ConfigureAwait(false);

                        if (!success)
                            return;
                    }
                    else if (result != MessageDialogResult.Negative)
                        return;
                }

                var newProject = new ProjectViewModel
                {
                    Name = _StringLocalizer.GetString(LocalizationKey.Project_DefaultName_Text)
                };

                // Assigned before the messages go out, so CurrentProject already holds the new
                // project when recipients handle them.
                CurrentProject = newProject;

                Messenger.Send(
                    new ProjectLoadedMessage(newProject)
                    { ClearFileList = true });

                // A new project also clears history and the project map, which LoadProject does
                // not request.
                Messenger.Send<ClearHistoryMessage>(new());
                Messenger.Send<ClearProjectMapMessage>(new());
            }
            finally
            {
                IsProjectLoading = false;
            }
        }
    }
}
