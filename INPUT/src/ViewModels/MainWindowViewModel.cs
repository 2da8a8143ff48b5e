/*
 * Main-window view model that holds the open project, the job-progress state and the shown tab
 * view, and reacts to application messages sent through the messenger. The constructor checks and
 * stores its services, creates a placeholder project with a localized default name, starts a
 * repeating auto-save timer and then activates the recipient. Message handlers change shared state
 * such as the current project's modified flags, or forward to commands. Views are cached by type
 * in a dictionary that callers can only read.
 */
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
    /// <summary>
    /// The toolkit source generator turns each [ObservableProperty] field into a public property
    /// that raises change notification, so the UI can bind to state such as the current project or
    /// the loading and running flags.
    /// </summary>
    [ObservableProperty] private Projects.ProjectViewModel _CurrentProject;
    [ObservableProperty] private JobProgressViewModel _JobProgressViewModel;
    [ObservableProperty] private bool _IsProjectLoading;
    /// <summary>
    /// Unlike its neighbours this field has no [ObservableProperty], so changing it raises no
    /// notification.
    /// </summary>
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
    /// <summary>
    /// Factories let each export, preview or upload get a new job or view model per call instead of
    /// sharing one instance.
    /// </summary>
    private readonly Func<CancellationManager, ExportCourtJob> _ExportCourtJobFactory;
    private readonly Func<PreviewPdfJob> _PreviewPdfJobFactory;
    private readonly ITermsAndConditions _TermsAndConditions;
    private readonly Func<Guid, IEnumerable<BaseFileInputNode>, FileListUploadViewModel> _UploadFactory;

    private readonly IApp _App;

    /// <summary>
    /// Keyed by view-model type, so each tab type has at most one cached instance.
    /// </summary>
    private readonly Dictionary<Type, ObservableObject> _Views;

    /// <summary>
    /// Tabs are created when first shown and kept in <see cref="Views"/>. The project is saved in the background
    /// every <see cref="GeneralAppSettings.ProjectBackupInterval"/> minutes while it has unsaved changes.
    /// </summary>
    public MainWindowViewModel(
        IServiceProvider serviceProvider,
        IMessenger messenger,
        IDialogService dialogService,
        IFeatureToggle featureToggle,
        IProjectManager projectManager,
        IProjectUploadService projectUploadService,
        ILocalizer stringLocalizer,
        IWorkflowManager workflowManager,
        IWorkflowHistory workflowHistory,
        IDispatcher dispatcher,
        ITelemetry telemetry,
        IFileList fileList,
        IProcessManager processManager,
        IOptionsMonitor<GeneralAppSettings> appSettings,
        IProjectSaveService projectSaveService,
        Func<CancellationManager, ExportCourtJob> exportCourtJobFactory,
        Func<PreviewPdfJob> previewPdfJobFactory,
        ITermsAndConditions termsAndConditions,
        Func<Guid, IEnumerable<BaseFileInputNode>, FileListUploadViewModel> uploadFactory,
        IApp app,
        Func<Projects.ProjectViewModel, SaveItemsViewModel> saveDialogFactory,
        Func<ProjectLoadJob> jobFactory,
        JobProgressViewModel jobProgressViewModel)
        : base(messenger)
    {
        // Every injected service except jobProgressViewModel is checked here, and a missing one
        // fails construction with an ArgumentNullException naming the parameter.
        _ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _FeatureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
        _ProjectManager = projectManager ?? throw new ArgumentNullException(nameof(projectManager));
        _ProjectUploadService = projectUploadService ?? throw new ArgumentNullException(nameof(projectUploadService));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _WorkflowManager = workflowManager ?? throw new ArgumentNullException(nameof(workflowManager));
        _WorkflowHistory = workflowHistory ?? throw new ArgumentNullException(nameof(workflowHistory));
        _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        _Telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));
        _FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
        _ProcessManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
        _AppSettings = appSettings ?? throw new ArgumentNullException(nameof(appSettings));
        _ProjectSaveService = projectSaveService ?? throw new ArgumentNullException(nameof(projectSaveService));
        _ExportCourtJobFactory = exportCourtJobFactory ?? throw new ArgumentNullException(nameof(exportCourtJobFactory));
        _PreviewPdfJobFactory = previewPdfJobFactory ?? throw new ArgumentNullException(nameof(previewPdfJobFactory));
        _TermsAndConditions = termsAndConditions ?? throw new ArgumentNullException(nameof(termsAndConditions));
        _UploadFactory = uploadFactory ?? throw new ArgumentNullException(nameof(uploadFactory));
        _App = app ?? throw new ArgumentNullException(nameof(app));
        SaveDialogFactory = saveDialogFactory ?? throw new ArgumentNullException(nameof(saveDialogFactory));
        JobFactory = jobFactory ?? throw new ArgumentNullException(nameof(jobFactory));
        _JobProgressViewModel = jobProgressViewModel;
        _Views = new();
        // Set through the backing field, so no property-change notification fires before any
        // binding exists; the placeholder project's name comes from the localizer.
        _CurrentProject = new Projects.ProjectViewModel { Name = _StringLocalizer.GetString(LocalizationKey.Project_DefaultName_Text) };

        // The interval is at least one minute: a ProjectBackupInterval of 0 or -3 gives 1 minute,
        // and 5 gives 5 minutes. The value is read once here, so a later change to CurrentValue
        // does not alter this timer.
        _AutoSaveTimer = new DispatcherTimer { Interval = TimeSpan.FromMinutes(Math.Max(1, _AppSettings.CurrentValue.ProjectBackupInterval)) };
        _AutoSaveTimer.Tick += AutoSaveTimerTick;
        // A DispatcherTimer raises Tick on the dispatcher thread that created it, so
        // AutoSaveTimerTick runs on that UI thread.
        _AutoSaveTimer.Start();

        // Setting IsActive last starts the toolkit activation, which by default registers this
        // object's IRecipient handlers with the messenger. Messages are therefore only handled
        // once the fields above are set.
        IsActive = true;
    }

    /// <summary>
    /// The logger is resolved from the service provider on first use and cached in the property's
    /// backing field. GetRequiredService throws if no logger is registered.
    /// </summary>
    private ILogger<MainWindowViewModel> Logger => field ??= _ServiceProvider.GetRequiredService<ILogger<MainWindowViewModel>>();

    void IRecipient<OpenMoreActionsMessage>.Receive(OpenMoreActionsMessage message)
    {
        // The message runs the same command with a null parameter, so both routes open the actions
        // window the same way.
        OpenActionsWindowCommand.Execute(null);
    }

    /// <summary>
    /// Exposes the cache read-only, so callers cannot add or replace views.
    /// </summary>
    public IReadOnlyDictionary<Type, ObservableObject> Views => _Views;
    public Func<Projects.ProjectViewModel, SaveItemsViewModel> SaveDialogFactory { get; }

    /// <summary>
    /// Each call returns the job the injected factory produces, so each load can use its own job.
    /// </summary>
    private Func<ProjectLoadJob> JobFactory { get; }

    void IRecipient<ProjectItemChangedMessage>.Receive(ProjectItemChangedMessage message)
    {
        // Both flags are set: IsModified marks unsaved changes for the user, and
        // IsAutoSaveModified marks changes not yet covered by a background backup.
        CurrentProject.IsModified = true;
        CurrentProject.IsAutoSaveModified = true;
    }

    /// <summary>
    /// Joins a fixed prefix with one of two suffixes, picked by whether the lite-version feature
    /// check is true.
    /// </summary>
    public string LogoImagePath => $"{EncodedStrings.Get(25653)}{(_FeatureToggle.IsLiteVersion() ? EncodedStrings.Get(25604) : EncodedStrings.Get(25619))}";
}
