using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Windows.Threading;
using Norderio.Investigate.Player;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Telemetry;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Licensing;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Projects;
using INPUT.Services;
using INPUT.Services.PartnerApi;
using INPUT.ViewModels.CourtProject;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;
using INPUT.Views;
using INPUT.Views.Dialogs;
using INPUT.Views.Evidence;
using INPUT.Views.Logging;
using INPUT.Views.Mapping;
using INPUT.Lib;
using INPUT.Lib.Messages;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.ViewModels.Dialogs.Settings;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Telerik.Windows.Controls.Docking;
using Microsoft.FeatureManagement;
using Telerik.Windows.Data;
using MouseEventHandler = System.Windows.Input.MouseEventHandler;

namespace INPUT.ViewModels;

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
    [ObservableProperty] private Projects.ProjectViewModel _CurrentProject;
    [ObservableProperty] private JobProgressViewModel _JobProgressViewModel;
    [ObservableProperty] private bool _IsProjectLoading;
    private ProjectLoadJob _ProjectLoadJob;
    [ObservableProperty] private bool _IsRunning;
    [ObservableProperty] private bool _IsPDFViewRunning;
    [ObservableProperty] private bool _IsProgressPopupOpen;
    [ObservableProperty] private ObservableObject _CurrentView;

    private readonly IServiceProvider _ServiceProvider;
    private readonly IDialogService _DialogService;
    private readonly IFeatureToggle _FeatureToggle;
    private readonly IProjectManager _ProjectManager;
    private readonly IProjectUploadService _ProjectUploadService;
    private readonly ILocalizer _StringLocalizer;
    private readonly IWorkflowManager _WorkflowManager;
    private readonly IWorkflowHistory _WorkflowHistory;
    private readonly DispatcherTimer _AutoSaveTimer;
    private readonly IDispatcher _Dispatcher;
    private readonly ITelemetry _Telemetry;
    private readonly IFileList _FileList;
    private readonly IProcessManager _ProcessManager;
    private readonly IOptionsMonitor<GeneralAppSettings> _AppSettings;
    private readonly IProjectSaveService _ProjectSaveService;
    private readonly Func<CancellationManager, ExportCourtJob> _ExportCourtJobFactory;
    private readonly Func<PreviewPdfJob> _PreviewPdfJobFactory;
    private readonly ITermsAndConditions _TermsAndConditions;
    private readonly Func<Guid, IEnumerable<BaseFileInputNode>, FileListUploadViewModel> _UploadFactory;

    private readonly IApp _App;

    private readonly Dictionary<Type, ObservableObject> _Views;

    [RelayCommand]
    public async Task LoadProjectAsync(FileInfo projectFile)
    {
        // RunOnceAsync wraps the whole load, so a second load request goes through the workflow
        // manager rather than starting its own job alongside this one.
        await _WorkflowManager.RunOnceAsync(async () =>
        {
            // A fresh load job is created for every call, and the field is overwritten each time.
            _ProjectLoadJob = JobFactory();

            try
            {
                IsProjectLoading = true;
                var log = await _ProjectLoadJob.LoadProjectAsync(projectFile);

                // Only the first error is written to the log and shown to the user; any further
                // errors in the load log are dropped.
                if (log.Errors.Any())
                {
                    FileLogWriter.Write(log.Errors.First());
                    Logger.LogError(log.Errors.First().Exception, "Project load failed for {ProjectFile}",
                        projectFile.FullName);
                    _DialogService.ShowOkay(log.Errors.First().Title, log.Errors.First().Message);
                    // The finally block also clears the loading flag, so this line and that one
                    // both run on the error path.
                    IsProjectLoading = false;
                    return;
                }

                // Set the current proejct and clear the loaded flag so The tabs will uodate.
                CurrentProject = await log.Project;

                // Now that the current project is set and the tabs have been updated, 
                // republish the errors. 
                foreach (var message in _ProjectLoadJob.Messages)
                {
                    // Messages are replayed only after CurrentProject is set, so receivers that
                    // read the current project see the newly loaded one.
                    Messenger.Send(message);
                    FileLogWriter.Write(
                        new ProcessErrorException(string.Format(CultureInfo.InvariantCulture, message.Message),
                            string.Format(CultureInfo.InvariantCulture, message.Title)));
                }

                // The job is disposed only on the success path; if an earlier step throws, the
                // catch block runs and the job is never disposed here.
                _ProjectLoadJob.Dispose();

                // The follow-up work is fire-and-forget on the thread pool, so the load command
                // finishes before the status is initialised; a failure here is not caught by the
                // surrounding try block.
                _ = Task.Run(async () =>
                {
                    await CurrentProject.Status.InitializeAsync();
                    CurrentProject.NarrativeReport.EssentialData.GenerateAdministrativeHeaderDefaults();
                }, CancellationToken.None).ConfigureAwait(false);

                // This runs on the calling thread, straight after the background task has been
                // queued, so it may run before status initialisation has finished.
                CourtReportingExportManager.CreateExecutableWithProject(CurrentProject,
                    CurrentProject.HasCaseDirectoryPath);

                await WeakReferenceMessenger.Default.Send(new LoadProjectAdvancedProcessingRequestMessage())
                    .Response.TryClosePlayer(async () =>
                        await CurrentProject.AdvancedProcessing.StopClip());
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Opening project failed");
                _DialogService.ReportExceptionAndContinue(e);
            }
            finally
            {
                IsProjectLoading = false;
            }
        });
    }

    /// <summary>
    /// The logger is resolved on first use and then cached, so the service provider is asked for it
    /// only once.
    /// </summary>
    private ILogger<MainWindowViewModel> Logger => field ??= _ServiceProvider.GetRequiredService<ILogger<MainWindowViewModel>>();

    void IRecipient<OpenMoreActionsMessage>.Receive(OpenMoreActionsMessage message)
    {
        OpenActionsWindowCommand.Execute(null);
    }

    [RelayCommand]
    private async Task SaveProject()
    {
        // Saving runs on the thread pool to keep the UI responsive; a null CurrentProject throws
        // before the task starts.
        await Task.Run(CurrentProject.SaveProject);
    }

    [RelayCommand]
    private async Task CreateCourtExecutable()
    {
        LoggerUtility.LogExportStarted(CurrentProject.ProjectFile.FullName);

        // The export stops silently when the licence is not confirmed, after the start has already
        // been logged.
        bool licensed = await _TermsAndConditions.VerifyCourtReportLicenseAsync();
        if (licensed is false)
        {
            return;
        }

        CancellationManager cancellationManager = new();

        ExportCourtJob exportJob = _ExportCourtJobFactory(cancellationManager);
        // RunOnceAsync is awaited before the side panel is built, so the progress tab is shown
        // only once the start call returns.
        await _WorkflowManager.RunOnceAsync(exportJob.Start);
        CurrentView = BuildSidePanelTab(exportJob);
        IsRunning = false;

        // Output settings are marked unmodified after every export that passes the licence check,
        // whatever the job's outcome.
        CurrentProject.ClearOutputSettingsModified();
        IsProgressPopupOpen = true;
    }

    [RelayCommand]
    private async Task UploadProject()
    {
        // The upload dialog is shown only after the partner licence is confirmed.
        bool licensed = await _TermsAndConditions.VerifyPartnerLicenseAsync();
        if (licensed is false)
        {
            return;
        }

        // Panes are closed and the view reset only when the dialog returns true; a cancelled
        // dialog leaves the layout as it is.
        if (DialogService.Show(new UploadProjectDialogContext(CurrentProject.Id,
            CurrentProject.GetSupportedVideoFilesForDropDown(), CurrentProject.Name)))
        {
            Messenger.Send(
                new ClosePanesMessage([PaneId.AnalysisSummary, PaneId.AssociatedProjects, PaneId.ArchivedProjects,
                    PaneId.ConfigureWorkflows, PaneId.FileUploads, PaneId.UploadsSummary]));
            CurrentView = HomeViewModel;
        }
    }

    public IReadOnlyDictionary<Type, ObservableObject> Views => _Views;
    public Func<Projects.ProjectViewModel, SaveItemsViewModel> SaveDialogFactory { get; }

    private Func<ProjectLoadJob> JobFactory { get; }

    void IRecipient<ProjectItemChangedMessage>.Receive(ProjectItemChangedMessage message)
    {
        // Both flags are set so that a manual save and the auto-save timer each see the change.
        CurrentProject.IsModified = true;
        CurrentProject.IsAutoSaveModified = true;
    }

    /// <summary>
    /// This is async void, so an exception thrown by SaveProject is not returned to the sender.
    /// </summary>
    async void IRecipient<SaveProjectMessage>.Receive(SaveProjectMessage message)
    {
        await CurrentProject.SaveProject().ConfigureAwait(false);
    }

    public string LogoImagePath => $"{EncodedStrings.Get(25653)}{(_FeatureToggle.IsLiteVersion() ? EncodedStrings.Get(25604) : EncodedStrings.Get(25619))}";
}
