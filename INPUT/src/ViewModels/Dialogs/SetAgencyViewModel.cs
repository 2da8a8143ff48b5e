/*
 * A dialog view model offering two ways to proceed: sign in to an agency by typing its domain, or
 * activate a license with a six-character code. Login splits the typed domain, calls the login
 * service and, on success, saves the agency's domain, suffix, name and id to the writable
 * last-agency options before closing affirmatively. Activation sends the code with the device's
 * hardware id to the web service and closes on a successful trial result. Each failure path sets
 * ErrorMessage to a localized or server-supplied text. Changing an observable property
 * re-evaluates the guard of the command tied to it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.Common.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using INPUT.Interfaces;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.ViewModels.Dialogs;

public partial class SetAgencyViewModel : DialogViewModel
{
    /// <summary>
    /// Setting AuthResult re-queries AffirmativeCommand, which CanExecuteAffirmative enables only
    /// for a successful result.
    /// </summary>
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(AffirmativeCommand))]
    private AuthResult _AuthResult;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(LoginCommand))]
    private string _AgencyDomain;
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(ActivateCommand))]
    private string _ActivationCode;

    [ObservableProperty]
    private string _ErrorMessage;
    [ObservableProperty]
    private bool _DontAsk;

    private IWriteableOptions<LastAgencyOptions> LastAgency { get; }
    private IUniversalLoginService LoginService { get; }
    private IDeviceInformation DeviceInformation { get; }
    private IInputWebService WebService { get; }
    private ILocalizer StringLocalizer { get; }
    private IOptions<InvestigateWebOptions> WebOptions { get; }
    private CancellationManager LoginCancellationManager { get; } = new();
    private readonly ILogger<SetAgencyViewModel> _Logger;

    public int? TargetCaretIndex { get; }

    private IDongleService DongleService { get; }

    public SetAgencyViewModel(IWriteableOptions<LastAgencyOptions> lastAgency, IUniversalLoginService loginService, IDeviceInformation deviceInformation, IInputWebService webService, ILocalizer stringLocalizer,
        IMessenger messenger, IDispatcher dispatcher, IOptions<InvestigateWebOptions> webOptions, ILogger<SetAgencyViewModel> logger, IDongleService dongleService)
        : base(messenger, dispatcher)
    {
        LastAgency = lastAgency ?? throw new ArgumentNullException(nameof(lastAgency));
        LoginService = loginService ?? throw new ArgumentNullException(nameof(loginService));
        DeviceInformation = deviceInformation ?? throw new ArgumentNullException(nameof(deviceInformation));
        WebService = webService ?? throw new ArgumentNullException(nameof(webService));
        StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        WebOptions = webOptions ?? throw new ArgumentNullException(nameof(webOptions));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        DongleService = dongleService ?? throw new ArgumentNullException(nameof(dongleService));

        // Prefills the saved fully qualified domain, or else "@" plus the saved suffix. The caret
        // goes to the end of a saved domain, or to 0 when none is saved, so it sits before
        // "@suffix" and the user types the name in front of it.
        _AgencyDomain = lastAgency.CurrentValue.FullyQualifiedDomain ?? $"@{lastAgency.CurrentValue.Suffix}";
        TargetCaretIndex = lastAgency.CurrentValue.FullyQualifiedDomain?.Length ?? 0;
    }
    public bool IsDongleInserted => DongleService.DongleInserted;


    protected override bool CanExecuteAffirmative() => AuthResult?.IsSuccess is true;
    /// <summary>
    /// Login is enabled only when the text is non-blank and TrySplitDomain can split it.
    /// </summary>
    private bool CanLogin => !string.IsNullOrWhiteSpace(AgencyDomain) && LastAgencyOptions.TrySplitDomain(AgencyDomain, out _, out _);
    /// <summary>
    /// Needs exactly six characters; a null code gives a null length, which fails the comparison.
    /// </summary>
    private static bool CanActivate(string activationCode) => activationCode?.Length == 6;

    /// <summary>
    /// Concurrent runs are allowed, and each attempt takes its own token from
    /// LoginCancellationManager. A cancelled attempt ends quietly through the
    /// OperationCanceledException catch.
    /// </summary>
    [RelayCommand(AllowConcurrentExecutions = true, CanExecute = nameof(CanLogin))]
    private async Task Login()
    {
        string domain, suffix;

        try
        {
            // The guard is checked again here because this call also produces the domain and
            // suffix parts that are saved on success.
            if (!string.IsNullOrWhiteSpace(AgencyDomain) && LastAgencyOptions.TrySplitDomain(AgencyDomain, out domain, out suffix))
            {
                Log.UserEnteredAgencyDomain(_Logger, AgencyDomain);

                CancellationToken loginCancellationToken = LoginCancellationManager.GetNextToken();

                AuthResult result = await LoginService.Login(AgencyDomain, loginCancellationToken);
                // Assigning the property raises change notification, which re-evaluates
                // AffirmativeCommand.
                AuthResult = result;
                if (AuthResult.IsSuccess)
                {
                    // The agency is written to the options before the dialog closes, so code that
                    // reacts to the close can read it.
                    LastAgency.Update(x =>
                    {
                        x.Domain = domain;
                        x.Suffix = suffix;
                        x.Name = result.AgencyName;
                        x.Id = result.AgencyId;
                    });
                    base.OnAffirmative();
                }
                else
                {
                    AuthErrorResult? error = AuthResult.Error;
                    // A null error or any unmatched error shows the generic text. UnknownError
                    // shows the domain error, and FeatureFlagsDisabled shows the feature-flags
                    // message.
                    ErrorMessage = error is null ? StringLocalizer.GetString(LocalizationKey.LoginService_GenericError_Text) :
                        error is AuthErrorResult.UnknownError ? StringLocalizer.GetString(LocalizationKey.LoginService_DomainError_Text) :
                        error is AuthErrorResult.FeatureFlagsDisabled ? StringLocalizer.GetString(LocalizationKey.LoginService_NoFeatureFlagsErrorMessage) :
                        StringLocalizer.GetString(LocalizationKey.LoginService_GenericError_Text);
                }
            }
        }
        catch (OperationCanceledException) { }
    }

    [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(CanActivate))]
    private async Task Activate (string activationCode)
    {
        try
        {
            // Clears the message from any earlier attempt.
            ErrorMessage = null;

            string? hardwareId = DeviceInformation.GetHardwareId();

            // Without a hardware id no request is sent, and the message includes the support email
            // from WebOptions.
            if (!string.IsNullOrWhiteSpace(hardwareId))
            {
                LicenseActivationRequest request = new()
                {
                    ActivationCode = activationCode,
                    HardwareId = hardwareId
                };
                LicenseActivationResponse response = await WebService.ActivateLicense(request);

                // Only a Success result closes the dialog; any other result shows the message
                // returned by the server.
                if (response.TrialLicenseResult is TrialLicenseResult.Success)
                {
                    OnAffirmative();
                    _Logger.LogTrace("License activation succeeded for activation code {ActivationCode}", activationCode);
                }
                else
                {
                    ErrorMessage = response.Message;
                    _Logger.LogTrace("License activation failed for activation code {ActivationCode}", activationCode);
                }
            }
            else
            {
                ErrorMessage = StringLocalizer.GetString(LocalizationKey.SetAgencyDialog_NoHardwareId_Text, WebOptions.Value.EmailSupport);
                _Logger.LogTrace("No hardware id available to activate activation code {ActivationCode}", activationCode);
            }
        }
        catch (Exception)
        {
            // Any exception thrown during the attempt, including one from the web call, becomes a
            // localized error that includes the support email.
            ErrorMessage = StringLocalizer.GetString(LocalizationKey.SetAgencyDialog_ActivationError_Text, WebOptions.Value.EmailSupport);
            _Logger.LogTrace("Error while activating activation code {ActivationCode}", activationCode);
        }
    }

    protected override void OnNegative()
    {
        // When "don't ask" is checked, the local login date is set seven days from the current
        // local time before the dialog closes as negative.
        if (DontAsk)
            LastAgency.Update(x => x.LocalLoginDate = DateTime.Now.AddDays(7));

        base.OnNegative();
    }
}
