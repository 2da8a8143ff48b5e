/*
 * Backs the agency login dialog: the user edits AgencyDomain, and the Login command checks that it
 * splits into a domain and a suffix, then passes it to the login service with a cancellation
 * token. The result goes into AuthResult, and changing it re-evaluates the affirmative command. On
 * success the split parts and the agency details from the result are saved to the settings, and
 * the affirmative action runs. On failure a localized message goes into ErrorMessage.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using INPUT.Interfaces;
using INPUT.Properties;
using INPUT.Authentication;

namespace INPUT.ViewModels.Dialogs;

public partial class UniversalAuthLoginViewModel : DialogViewModel
{
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AffirmativeCommand))]
    private AuthResult _AuthResult;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(LoginCommand))]
    private string _AgencyDomain;

    [ObservableProperty]
    private string _ErrorMessage;

    public UniversalAuthLoginViewModel(
        IWriteableOptions<LastAgencyOptions> settings,
        IUniversalLoginService loginService,
        ILocalizer stringLocalizer,
        IMessenger messenger,
        IDispatcher dispatcher,
        ILogger<UniversalAuthLoginViewModel> logger)
            : base(messenger, dispatcher)
    {
        Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        LoginService = loginService ?? throw new ArgumentNullException(nameof(loginService));
        StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));

        // With no saved fully qualified domain, the field starts as the default subdomain joined
        // to the saved suffix with a dot.
        _AgencyDomain = settings.CurrentValue.FullyQualifiedDomain ?? $"{LoginViewModel.DefaultSubdomain}.{settings.CurrentValue.Suffix}";
        // The caret goes to the end of a saved domain, or to 0 when the default text was used.
        TargetCaretIndex = settings.CurrentValue.FullyQualifiedDomain?.Length ?? 0;
    }

    /// <summary>
    /// Each Login run takes its own token from this manager, because the command allows runs to
    /// overlap.
    /// </summary>
    private readonly INPUT.Lib.Utilities.CancellationManager LoginCancellationManager = new();
    private IWriteableOptions<LastAgencyOptions> Settings { get; }
    private IUniversalLoginService LoginService { get; }
    private ILocalizer StringLocalizer { get; }
    private ILogger<UniversalAuthLoginViewModel> Logger { get; }
    public int? TargetCaretIndex { get; }

    /// <summary>
    /// A null or failed result keeps the affirmative command disabled.
    /// </summary>
    protected override bool CanExecuteAffirmative() => AuthResult?.IsSuccess is true;

    private bool CanLogin => !string.IsNullOrWhiteSpace(AgencyDomain) && LastAgencyOptions.TrySplitDomain(AgencyDomain, out _, out _);

    [RelayCommand(AllowConcurrentExecutions = true, CanExecute = nameof(CanLogin))]
    private async Task Login()
    {
        // The check is repeated here because the split's domain and suffix outputs are needed for
        // the settings update below.
        if (string.IsNullOrWhiteSpace(AgencyDomain) || LastAgencyOptions.TrySplitDomain(AgencyDomain, out string domain, out string suffix) == false)
        {
            return;
        }

        Log.UserEnteredAgencyDomain(Logger, AgencyDomain);

        System.Threading.CancellationToken cts = LoginCancellationManager.GetNextToken();

        try
        {
            // ConfigureAwait(true) keeps the property updates below on the UI thread.
            var result = await LoginService.Login(AgencyDomain, cts).ConfigureAwait(true);

            // This is set before the success branch, so the affirmative command already sees a
            // successful result when OnAffirmative runs.
            AuthResult = result;
            if(result.IsSuccess)
            {
                Settings.Update(x =>
                {
                    x.Domain = domain;
                    x.Id = result.AgencyId;
                    x.Suffix = suffix;
                    x.Name = result.AgencyName;
                });

                OnAffirmative();
            }
            else
            {
                // Only UnknownError maps to the domain error text; every other error shows the
                // generic text.
                var sErrorMessage = result.Error is AuthErrorResult.UnknownError
                    ? StringLocalizer.GetString(LocalizationKey.LoginService_DomainError_Text)
                    : StringLocalizer.GetString(LocalizationKey.LoginService_GenericError_Text);

                ErrorMessage = sErrorMessage;
            }
        }
        catch (OperationCanceledException) { }
    }
}
