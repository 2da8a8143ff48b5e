/*
 * Handles the main window's menu commands, tab switching, messenger requests, periodic auto-save
 * and the check made before the window closes. Handlers for interrogate requests, license updates
 * and tab-change messages all go through TrySelectTab, which checks the feature toggle before
 * SelectTab picks a tab from the cached tab instances. CurrentProject is the shared state read by
 * auto-save, the settings commands, the invalid-output message and CanClose. Menu commands record
 * telemetry page views or events and then open a dialog or start a process.
 */
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Telemetry;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Messages;
using INPUT.Licensing;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Projects;
using Microsoft.Extensions.DependencyInjection;
using INPUT.Services;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.ViewModels.VfrLightboard;
using INPUT.Views;
using INPUT.Views.Interrogate;
using INPUT.Views.VfrLightboard;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace INPUT.ViewModels
{
    public sealed partial class MainWindowViewModel
        : ObservableRecipient,
          IRequestClose,
          IRecipient<LoadProjectMessage>,
          IRecipient<OpenMoreActionsMessage>,
          IRecipient<NewProjectMessage>,
          IRecipient<SaveProjectMessage>,
          IRecipient<InvalidOutputNodeMessage>,
          IRecipient<InvalidInputNodeForOutput>,
          IRecipient<LicenseUpdatedMessage>,
          IRecipient<RequestTabChangeMessage>,
          IRecipient<ProjectItemChangedMessage>,
          IRecipient<INPUT.ViewModels.NarrativeReport.RequestReportMessage>,
          IRecipient<PreviewReportMessage>,
          IRecipient<InterrogatedFileRemovedMessage>,
          IRecipient<RequestInterrogateMessage>,
          IRecipient<DiskFullMessage>
    {
        void IRecipient<RequestInterrogateMessage>.Receive(RequestInterrogateMessage message)
        {
            // Only PDF input nodes are acted on here; a message carrying any other node type is
            // ignored.
            switch (message.Node)
            {
                case PdfFileInputNode pdfNode:
                    // The returned task is discarded, so the handler returns without waiting for
                    // the interrogation to finish.
                    _ = InterrogatePdf(pdfNode);
                    break;
            }
        }

        private async Task InterrogatePdf(PdfFileInputNode pdfNode)
        {
        }

        private void InterrogateSpreadsheet(RequestInterrogateMessage message)
        {
            // Both the node type and a non-null path are required; otherwise nothing happens.
            if (message.Node is not SpreadsheetFileInputNode node || node.FilePath is not string path)
                return;

            var fileInfo = new FileInfo(path);
            // A path pointing to a missing file ends the request before any tab is selected.
            if (fileInfo == null || !fileInfo.Exists)
                return;

            // A false result means the spreadsheet tab is not enabled, and the unlicensed-feature
            // message has already been shown.
            if (!TrySelectTab<SpreadsheetViewModel>())
                return;

            // TrySelectTab can return true without changing CurrentView, so the view's type is
            // checked again before the file is handed over.
            if (CurrentView is SpreadsheetViewModel spreadsheetViewModel)
            {
                spreadsheetViewModel.File = fileInfo;
            }
        }

        private async void AutoSaveTimerTick(object? sender, EventArgs e)
        {
            // Auto-save only runs when a project is present and has unsaved changes.
            if (AccessProjectMixins.HasProject(CurrentProject) &&
                    CurrentProject.IsModified)
            {
                var message = "Saving project progress...";
                bool isCanceled = false;
                // When the tick starts on the dispatcher thread, the ConfigureAwait(false) delay
                // resumes on a pool thread, so this loop usually ends after one 100 ms wait.
                while (_Dispatcher.CheckAccess())
                {
                    await Task.Delay(100).ConfigureAwait(false);
                }

                _Telemetry.TrackEvent("AutoSaveProjectProgress");

                // The save command is started on the thread pool and awaited, so the toast below
                // appears only after saving completes.
                await Task.Run(() => SaveProjectCommand.ExecuteAsync(null))
                    .ConfigureAwait(false);

                if (!isCanceled)
                {
                    ToastMessage.ShowMessage(message + "Done.");
                }
                else
                {
                    ToastMessage.ShowMessage(message + "Canceled.");
                }

                // Adds a one-second pause after the toast before the handler returns.
                await Task.Delay(1000);
            }
        }

        void IRecipient<InvalidOutputNodeMessage>.Receive(InvalidOutputNodeMessage message)
        {
            // The project's name is only included in the message when a project is loaded.
            if (AccessProjectMixins.HasProject(CurrentProject))
            {
                _ = MessageBoxEx.Show(
                    $"'{message.NodeDescription}' is no longer valid and has been removed" +
                    $" from project '{CurrentProject.Name}'.",
                    "Remove Invalid Output");
            }
            else
            {
                _ = MessageBoxEx.Show(
                    $"'{message.NodeDescription}' is no longer valid.",
                    "Remove Invalid Output");
            }
        }

        [RelayCommand]
        private void ShowSettings()
        {
            _Telemetry.TrackPageView("/Settings");
            _DialogService.ShowDialog<SettingsManagerViewModel>();
        }

        [RelayCommand]
        private async Task ShowProjectSettings()
        {
            // Without a loaded project the command does nothing; telemetry is recorded only when
            // the dialog returns true.
            if (AccessProjectMixins.HasProject(CurrentProject))
            {
                if (await _DialogService.ShowDialog<ProjectSettingsManagerViewModel>())
                {
                    _Telemetry.TrackEvent("Project settings updated.");
                }
            }
        }

        void IRecipient<LicenseUpdatedMessage>.Receive(LicenseUpdatedMessage message)
        {
            // A license change can alter which commands are available, so their CanExecute state
            // is refreshed.
            UpdateMenuItems();
            // Raises a change notification for "Name" so bindings to it reread the value after the
            // license update.
            OnPropertyChanged("Name");
        }

        private void UpdateMenuItems()
        {
            // The dispatcher is passed along with the notification, so listeners on the UI thread
            // can be reached even when the license message arrives on another thread.
            CheckForUpdateCommand.DispatchCanExecuteChanged(_Dispatcher);
        }

        [RelayCommand]
        private void Licensing()
        {
            _Telemetry.TrackPageView("/Licensing");
            _DialogService.ShowDialog<LicenseManagerViewModel>();
        }

        [RelayCommand]
        private void CheckForUpdate()
        {
            // The update service is resolved on every call; silent is false for this manual menu
            // check.
            Locator.GetRequiredService<IApplicationUpdateService>()
                .CheckForUpdate(silent: false);
        }

        [RelayCommand]
        private void SubmitFeedback()
        {
            _Telemetry.TrackPageView("/Submit Feedback");
            _DialogService.Show<SubmitFeedback>();
        }

        [RelayCommand]
        private void OpenHelpDocument()
        {
            // Any exception from building the URI or starting the process is swallowed, so a
            // failed launch leaves no message.
            try
            {
                _Telemetry.TrackPageView("/Open Help");

                var uri = new Uri(
                    "https://help.example/docs/" +
                    "user-guide.pdf");

                this._ProcessManager.StartProcess(uri.AbsoluteUri);
            }
            catch
            {
                // nop
            }
        }

        public bool TrySelectTab<T>()
           => TrySelectTab(typeof(T));

        /// <summary>
        /// Maps a tab type to the license feature named in the unlicensed message, for example
        /// VfrLightboardViewModel gives VfrLightboard, and any type other than the two listed gives
        /// None.
        /// </summary>
        private static LicenseFeature GetFeatureFromTabType(Type type)
        {
            if (type == typeof(CameraMatchOverlayViewModel))
            {
                return LicenseFeature.CameraMatching;
            }

            if (type == typeof(VfrLightboardViewModel))
            {
                return LicenseFeature.VfrLightboard;
            }
            return LicenseFeature.None;
        }

        public bool TrySelectTab(Type type)
        {
            // The license check comes first, so a disabled tab is never selected and the feature
            // message is shown instead.
            if (!_FeatureToggle.IsTabEnabled(type))
            {
                _FeatureToggle.ShowUnlicensedFeatureMessage(
                    GetFeatureFromTabType(type));

                return false;
            }

            SelectTab(type);

            return true;
        }

        /// <summary>
        /// The bool result is dropped; a refused tab change is reported only through the
        /// unlicensed-feature message.
        /// </summary>
        void IRecipient<RequestTabChangeMessage>.Receive(RequestTabChangeMessage message)
            => TrySelectTab(message.TabType);

        public event EventHandler<EventArgs>? RequestClose;

        private void RedockPanes()
        {
            // Asks listeners, through the messenger, to dock the player pane again.
            this.Messenger.Send(new DockPlayerMessage());
        }

        public async Task<bool> CanClose()
        {
            var projectIsNotModified = true;
            var projectMessage = "Save Project";

            // A missing or incomplete project is replaced by an empty one before the close
            // decision, and the user is told about the reset.
            if (AccessProjectMixins.HasProject(CurrentProject) == false
                || AccessProjectMixins.IsIncomplete(CurrentProject))
            {
                await ResetProjectAsync()
                    .ConfigureAwait(false);

                _ = MessageBoxEx.Show($"The project has been reset.", projectMessage);
            }

            // Closing is allowed unless the save prompt below is answered with Cancel or closed
            // without a choice.
            bool canClose = true;

            if (AccessProjectMixins.IsSet(CurrentProject)
                || AccessProjectMixins.HasItems(CurrentProject))
            {
                if (projectIsNotModified == false && AccessProjectMixins.IsModified(CurrentProject))
                {
                    var result = MessageBoxEx.Show(
                        "Would you like to save project progress " +
                        "before closing the application?",
                        projectMessage,
                        MessageBoxButton.YesNoCancel);

                    switch (result)
                    {
                        case MessageBoxResult.Yes:
                            // Choosing Yes waits for the save to finish before allowing the close.
                            await this.SaveProjectCommand.ExecuteAsync(null)
                                .ConfigureAwait(false);
                            break;

                        case MessageBoxResult.No:
                            break;

                        case MessageBoxResult.Cancel:
                        // Cancel and any other dialog result, such as closing the box, keep the
                        // window open.
                        default:
                            canClose = false;
                            break;
                    }
                }
                else if (projectIsNotModified == false)
                {
                    _ = MessageBoxEx.Show(
                        $"'{CurrentProject.Name}' is no longer valid and has been removed" +
                        " from project '{CurrentProject.Name}'.",
                        projectMessage);
                }
            }

            return canClose;
        }

        /// <summary>
        /// Selects the first active tab whose runtime type matches exactly; a subclass of viewType
        /// does not match. If no active tab matches, CurrentView stays unchanged, even though
        /// TrySelectTab still returns true.
        /// </summary>
        /// <summary>
        /// Replaces the open project with an empty one, without saving, and clears the lists that showed it.
        /// </summary>
        private Task ResetProjectAsync() => _Dispatcher.InvokeAsync(() =>
        {
            // CurrentProject is assigned before the message is sent, so the message carries the
            // new empty project named with the localized default.
            CurrentProject = new ProjectViewModel { Name = _StringLocalizer.GetString(Properties.LocalizationKey.Project_DefaultName_Text) };
            // ClearFileList tells the listeners that show the project to empty their file lists as
            // well as reload.
            Messenger.Send(new ProjectLoadedMessage(CurrentProject) { ClearFileList = true });
        });

        /// <summary>
        /// The tabs the main frame can show that the licence enables, each created on first use and then kept.
        /// </summary>
        private ObservableObject[] GetActiveTabs() =>
        [
            .. new[]
            {
                typeof(InterrogateTabViewModel), typeof(PdfViewerViewModel), typeof(SpreadsheetViewModel),
                typeof(INPUT.ViewModels.Mapping.ProjectMap.ProjectMapViewModel), typeof(WorkflowTabViewModel),
                typeof(INPUT.ViewModels.NarrativeReport.DocumentSetViewModel), typeof(AutomateToolViewModel),
                typeof(DuplicateFileDetectionToolViewModel), typeof(CameraMatchOverlayViewModel), typeof(VfrLightboardViewModel),
            }
            .Where(_FeatureToggle.IsTabEnabled)
            .Select(type => _Views.TryGetValue(type, out var view)
                ? view
                : _Views[type] = (ObservableObject)_ServiceProvider.GetRequiredService(type))
        ];

        private void SelectTab(Type viewType)
        {
            // Calling GetActiveTabs here creates and caches every enabled tab that has not yet
            // been built, not just the requested one.
            if (this.GetActiveTabs() is ObservableObject[] tabs
                    && tabs.FirstOrDefault(t => t.GetType() == viewType) is
                        ObservableObject tab)
            {
                // Setting CurrentView switches the tab shown in the main frame to the matched
                // instance.
                CurrentView = tab;
            }
        }
    }
}
