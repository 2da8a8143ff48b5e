using System.Text.Json;
using Norderio.Partner.Api.Client;
using Norderio.Partner.Api.Client.Cases.Api;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Evidence.Api;
using Norderio.Partner.Api.Client.Evidence.Model;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Authentication;
using INPUT.Collections;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.Telemetry;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;

using Microsoft.Extensions.Logging;

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;



using Telerik.Windows;

namespace INPUT.ViewModels.Cases;

/// <summary>
/// ViewModel for the list of cases that the current user has access to via the partner api.
/// </summary>
public partial class CaseListViewModel : ObservableObject
{
    /// <summary>
    /// Logging handler
    /// </summary>
    private ILogger<CaseListViewModel> Logger { get; }

    /// <summary>
    /// Manages Authentication to the partner api
    /// </summary>
    private IAuthenticationProvider AuthenticationProvider { get; }

    /// <summary>
    /// Allows us to interface with the partner api
    /// </summary>
    private IPartnerClient PartnerClient { get; }

    /// <summary>
    ///  <see cref="IMessenger"/> implementation used to send/receive messages between objects.
    /// </summary>
    private IMessenger Messenger { get; }

    /// <summary>
    /// Used to cancel a download
    /// </summary>
    private CancellationManager CancellationManager { get; }

    /// <summary>
    /// Used for app related string resources
    /// </summary>
    private ILocalizer StringLocalizer { get; }

    /// <summary>
    /// Allows us to show info, warning, error and confirmation messages to the user
    /// </summary>
    private IDialogService DialogService { get; }

    /// <summary>
    /// Used to track product analytics via appcenter
    /// </summary>
    private ITelemetry Telemetry { get; }

    /// <summary>
    /// Creates a fresh folder view model for each case selection.
    /// </summary>
    private Func<CaseFolderViewModel> FolderFactory { get; }

    private CaseListEvidenceFactory EvidenceFactory { get; }

    /// <summary>
    /// See <see cref="EvidenceNodeFactory"/> for more information
    /// </summary>
    private EvidenceNodeFactory EvidenceNodeFactory { get; }

    /// <summary>
    /// All of the cases that the user has access to
    /// </summary>
    public ConcurrentCollection<CaseListItemViewModel> Cases { get; }

    /// <summary>
    /// All of the cases that the user has access to
    /// </summary>
    public ConcurrentCollection<CaseItemViewModel> CaseItems { get; }

    /// <summary>
    /// Current page that the data is on; null until a page has been loaded
    /// </summary>
    private int? _CurrentPage;

    /// <summary>
    /// Total possible amount of pages that the query may populate
    /// </summary>
    private int? _TotalPages;

    /// <summary>
    /// Number of objects to return per request relating to the query
    /// </summary>
    [ObservableProperty]
    private int _PageSize = 25;

    /// <summary>
    /// Determines if it is currently loading cases
    /// </summary>
    [ObservableProperty]
    private bool _SelectingCase;

    /// <summary>
    /// Current case that is being selected
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SelectCaseCommand))]
    private CaseListItemViewModel? _SelectedCase;

    /// <summary>
    /// Current case that is actively displayed to the user
    /// </summary>
    [ObservableProperty]
    private CaseListItemViewModel? _ActiveCase;

    /// <summary>
    /// Determins if it is currently loading cases
    /// </summary>
    [ObservableProperty]
    private bool _IsLoading;

    /// <summary>
    /// When populated displays a user friendly message regarding the cases load failure
    /// </summary>
    [ObservableProperty]
    private string? _ErrorMessage;

    /// <summary>
    /// Determines when there are no more cases to load when performing lazy loading when a scroll reaches the end
    /// </summary>
    [ObservableProperty]
    private bool _AllCasesLoaded;

    /// <summary>
    /// When populated used to filter case list items based on title and case number
    /// </summary>
    [ObservableProperty]
    private string? _SearchText;

    public CaseListViewModel(
        ILogger<CaseListViewModel> logger,
        IAuthenticationProvider authenticationProvider,
        IPartnerClient partnerClient,
        IMessenger messenger,
        CancellationManager cancellationManager,
        ILocalizer stringLocalizer,
        IDialogService dialogService,
        ITelemetry telemetry,
        Func<CaseFolderViewModel> folderFactory,
        CaseListEvidenceFactory evidenceFactory,
        EvidenceNodeFactory evidenceNodeFactory)
    {
        Logger = logger;
        AuthenticationProvider = authenticationProvider;
        PartnerClient = partnerClient;
        Messenger = messenger;
        CancellationManager = cancellationManager;
        StringLocalizer = stringLocalizer;
        DialogService = dialogService;
        Telemetry = telemetry;
        FolderFactory = folderFactory;
        EvidenceFactory = evidenceFactory;
        EvidenceNodeFactory = evidenceNodeFactory;
        // Both collections start empty and are filled by loading and by case selection.
        Cases = [];
        CaseItems = [];
    }

    /// <summary>
    /// Reinitializes the list of cases and fetches them
    /// </summary>
    [RelayCommand]
    private Task ReloadCases()
    {
        // Clearing first prevents pages from being appended to the old list. Resetting
        // AllCasesLoaded lets lazy loading continue afterwards.
        Cases.Clear();
        AllCasesLoaded = false;
        return LoadCasesAsync();
    }

    /// <summary>
    /// Lazy load the next set of cases
    /// </summary>
    public Task LoadNextPage()
    {
        // When _TotalPages is still null the lifted comparison is false, so no further page is
        // requested until a load has reported the total. For example, on page 3 of 4 this loads
        // page 4, and on page 4 of 4 it does nothing.
        if (_CurrentPage is int currentPage && currentPage < _TotalPages)
        {
            return LoadCasesAsync(currentPage + 1);
        }
        return Task.CompletedTask;
    }


    /// <summary>
    /// Determines if its possible to select a case
    /// </summary>
    private bool CanSelectCase()
        => SelectedCase is not null;

    /// <summary>
    /// Selects the current case
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanSelectCase))]
    private Task SelectCase() => LoadSelectedCaseAsync();

    /// <summary>
    /// Handles the checked state change event for a case item view model
    /// </summary>
    private void OnCaseItemCheckedStateChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only checkbox changes affect whether import is possible, so other property changes do
        // not re-query the command.
        if (e.PropertyName == nameof(CaseEvidenceViewModel.IsChecked))
        {
            ImportSelectedEvidenceCommand.NotifyCanExecuteChanged();
        }
    }

    /// <summary>
    /// Retrieves case evidence basd upon the current filters
    /// </summary>
    public Task OnLoadAsync(CancellationToken cancellationToken)
    {
        // ensure results arent cleared when the window is reloaded and we've have case results
        SelectingCase = ActiveCase is null;

        // Loads the first page only when no page has been recorded. Otherwise the existing list is
        // kept and nothing is fetched.
        if (_CurrentPage is null)
        {
            return LoadCasesAsync(page: 1, cancellationToken);
        }

        return Task.CompletedTask;
    }

    private bool CanImportEvidence()
    {
        // Import is enabled as soon as any item at any depth is checked and Active.
        return AllCaseItems()
                .OfType<CaseEvidenceViewModel>()
                .Any(x => x?.IsChecked == true && x.EvidenceStatus == EvidenceStatus.Active);
    }

    /// <summary>
    /// Imports selected case evidence
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanImportEvidence))]
    public async Task ImportSelectedEvidence()
    {
        await DownloadCaseFilesAsync();
        // Sent once after the downloads, even when no evidence qualified.
        Messenger.Send(new ImportedCaseEvidenceMessage());
    }

    /// <summary>
    /// Restores evidence that was removed from the case list
    /// </summary>
    /// <param name="caseEvidence">The evidence to restore</param>
    [RelayCommand]
    private Task RestoreEvidence(CaseEvidenceViewModel caseEvidence)
    {
        return RestoreEvidenceAsync(caseEvidence);
    }
}
