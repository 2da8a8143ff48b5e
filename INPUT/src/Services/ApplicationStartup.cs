/*
 * Runs application startup and records its exit. OnStartup prepares the dongle service, shows the
 * main window, migrates stored settings and runs PerformLoginFlow. Only after those steps does it
 * check terms and conditions, announce the start, offer auto-save restore and set the map API key.
 * PerformLoginFlow loops until the feature toggle allows the run. Each pass can provision a
 * dongle, ask for a sign-in, validate the license online by dongle, universal login or license
 * code, and send one telemetry event before deciding whether to check for updates. Any exception
 * during startup is logged, shuts the application down and is reported to telemetry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.CommandLine;
using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Lib.Licensing;
using INPUT.Lib.Utilities;
using INPUT.Licensing;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using Microsoft.Extensions.Logging;
using MahApps.Metro.Controls.Dialogs;
using Polly;
using INPUT.Mapping;
using INPUT.Utilities;
using System.Windows.Input;
using INPUT.Localization;
using INPUT.Logging;
using INPUT.Common.Telemetry;
using Esri.ArcGISRuntime;
using INPUT.Common.Telemetry;

namespace INPUT.Services
{
    public class ApplicationStartup : IApplicationStartup
    {
        private readonly IFeatureToggle _FeatureToggle;
        private readonly IDeviceInformation _DeviceInformation;
        private readonly IMapLicensingService _MapLicensingService;
        private readonly IDispatcher _Dispatcher;
        private readonly ApplicationMigrationManager _MigrationManager;
        private readonly ILicenseUpdate _LicenseUpdateService;
        private readonly IDialogService _DialogService;
        private readonly IWriteableOptions<LastAgencyOptions> _LastAgency;
        private readonly IWriteableOptions<Properties.Versioning> _Versioning;
        private readonly ILocalizer _StringLocalizer;
        private readonly ITelemetry _Telemetry;
        private readonly IApplicationLicensingService _ApplicationLicensingService;
        private readonly IDongleService _DongleService;
        private readonly ITermsAndConditions _TermsAndConditions;
        private readonly IApplicationUpdateService _ApplicationUpdate;
        private readonly ITempFileManager _TempFileManager;
        private readonly IAutoSaveRestoreService _AutoSaveRestoreService;
        private readonly IMessenger _Messenger;
        private ILogger<ApplicationStartup> Logger { get; }

        private readonly CancellationManager _IndexerCancellationManager = new();
        /// <summary>
        /// These factories are called once per pass of the login loop, so each provisioning or
        /// sign-in dialog gets a fresh view model and no state carries over from an earlier pass.
        /// </summary>
        private readonly Func<SetAgencyViewModel> _GetAgencyVMFactory;
        private readonly Func<ProvisionDongleViewModel> _GetProvisionDongleVMFactory;

        public ApplicationStartup(
             IApplicationLicensingService applicationLicensingService,
             IFeatureToggle featureToggle,
             ILicenseUpdate licenseUpdate,
             IDialogService dialogService,
             IWriteableOptions<LastAgencyOptions> lastAgency,
             IWriteableOptions<Properties.Versioning> versioning,
             ILocalizer stringLocalizer,
             ITelemetry telemetry,
             IDongleService dongleService,
             ITermsAndConditions termsAndConditions,
             IApplicationUpdateService applicationUpdate,
             ITempFileManager tempFileManager,
             IMessenger messenger,
             IDeviceInformation deviceInformation,
             ILogger<ApplicationStartup> logger,
             IMapLicensingService mapLicensingService,
             IDispatcher dispatcher,
             IAutoSaveRestoreService autoSaveRestoreService,
             ApplicationMigrationManager migrationManager,
             Func<SetAgencyViewModel> getAgencyVMFactory,
             Func<ProvisionDongleViewModel> provisionDongleVMFactory)
        {
            // Every dependency is required; a null argument throws ArgumentNullException naming
            // that parameter, so a misconfigured container fails at construction rather than
            // partway through startup.
            _ApplicationLicensingService = applicationLicensingService ?? throw new ArgumentNullException(nameof(applicationLicensingService));
            _FeatureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
            _LicenseUpdateService = licenseUpdate ?? throw new ArgumentNullException(nameof(licenseUpdate));
            _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _LastAgency = lastAgency ?? throw new ArgumentNullException(nameof(lastAgency));
            _Versioning = versioning ?? throw new ArgumentNullException(nameof(versioning));
            _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
            _Telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));
            _DongleService = dongleService ?? throw new ArgumentNullException(nameof(dongleService));
            _TermsAndConditions = termsAndConditions ?? throw new ArgumentNullException(nameof(termsAndConditions));
            _ApplicationUpdate = applicationUpdate ?? throw new ArgumentNullException(nameof(applicationUpdate));
            _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
            _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _DeviceInformation = deviceInformation ?? throw new ArgumentNullException(nameof(deviceInformation));
            _MapLicensingService = mapLicensingService ?? throw new ArgumentNullException(nameof(mapLicensingService));
            _Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _AutoSaveRestoreService = autoSaveRestoreService ?? throw new ArgumentNullException(nameof(autoSaveRestoreService));
            _MigrationManager = migrationManager ?? throw new ArgumentNullException(nameof(migrationManager));
            _GetAgencyVMFactory = getAgencyVMFactory ?? throw new ArgumentNullException(nameof(getAgencyVMFactory));
            _GetProvisionDongleVMFactory = provisionDongleVMFactory ?? throw new ArgumentNullException(nameof(provisionDongleVMFactory));
        }

        public async Task OnStartup(IApp app, AppEventArgs e)
        {
            try
            {
                // Removing the default input gestures means the usual back and forward keys no
                // longer raise these navigation commands anywhere in the application.
                NavigationCommands.BrowseBack.InputGestures.Clear();
                NavigationCommands.BrowseForward.InputGestures.Clear();
                // Setup NLog once here rather than in multiple places and it has to be before any logger is created.
                NLogConfigurationManager.SetupConfig();
                // The fixed name is used only when the assembly title is missing, and only for the
                // log line below.
                var productName = AssemblyEx.GetAssemblyTitle() ?? "NSNO VPN";
                var version = AssemblyEx.GetAssemblyVersion();
                Logger.LogInformation("Starting {ProgramName} V:{Version}", productName, version);
                // A missing release date becomes the default DateTime through GetValueOrDefault,
                // so the log still gets a value instead of failing.
                Logger.LogInformation("Build date of {Date}", AssemblyEx.GetAssemblyReleaseDate().GetValueOrDefault().ToLocalTime().Date);
                // The dongle must be initialized before the window is shown, because the window
                // options are set from DongleKey: a blank or whitespace key leaves the USB dongle
                // handler unregistered.
                await _DongleService.Initialize().ConfigureAwait(false);
                e.Options.RegisterUsbDongleHandler = !string.IsNullOrWhiteSpace(_DongleService.DongleKey);
                app.ShowWindow(e.Options);
                // Migration against the stored versioning options finishes before the login flow
                // starts, so the login flow reads options that have already been migrated.
                await _MigrationManager.Migrate(_Versioning).ConfigureAwait(false);
                await PerformLoginFlow(app).ConfigureAwait(false);
                // When the terms are not accepted, shutdown is dispatched and the method returns
                // early, so the started message, the startup telemetry, auto-save restore and the
                // map key setup are all skipped.
                if (!await _TermsAndConditions.CheckTermsAndConditions().ConfigureAwait(false))
                {
                    await _Dispatcher.InvokeAsync(app.Shutdown).ConfigureAwait(false);
                    Logger.LogTrace("Exiting startup....");
                    return;
                }

                // The started message is sent only after login and terms have both passed.
                _Messenger.Send<AppStartedMessage>();

                _Telemetry.TrackEvent("Startup", null, "Version:" + AssemblyEx.GetAssemblyVersion());

                // Auto-save restore is awaited before the map key is set, so InitializeEsri runs
                // last.
                await _AutoSaveRestoreService.AutoSavedDialog().ConfigureAwait(false);

                await InitializeEsri().ConfigureAwait(false);
            }
            catch (IOException ioException)
            {
                // For an IOException the settings-save error dialog is awaited first, so shutdown
                // through HandleException only happens after the user closes it; other exceptions
                // go straight to HandleException.
                await _DialogService.ShowErrorAsync(_StringLocalizer.GetString(LocalizationKey.Settings_Save_Error_Text),
                    _StringLocalizer.GetString(LocalizationKey.Settings_Save_ErrorMessage_Text),
                    _StringLocalizer.GetString(LocalizationKey.Settings_Save_ErrorSuggestion_Text)).ConfigureAwait(false);

                HandleException(ioException, app);
            }
            catch (Exception exception)
            {
                HandleException(exception, app);
            }
        }

        /// <summary>
        /// The failure is logged and shutdown is dispatched to the UI thread before the exception
        /// is reported to telemetry.
        /// </summary>
        /// <summary>
        /// The exit is recorded with its code, as the start is.
        /// </summary>
        public void OnExit(int applicationExitCode)
        {
            Logger.LogTrace("Exiting with code {ExitCode}", applicationExitCode);
            _Telemetry.TrackEvent("Exit", null, "ExitCode:" + applicationExitCode);
        }

        /// <summary>
        /// Both catch blocks of OnStartup end here, so any exception during startup closes the
        /// application. This uses Invoke, while the other shutdown paths await InvokeAsync.
        /// </summary>
        private void HandleException(Exception ex, IApp app)
        {
            Logger.LogError(ex, "Failed to successfully launch application.");

            _Dispatcher.Invoke(app.Shutdown);

            _Telemetry.TrackException(ex);
        }

        /// <summary>
        /// featureFlags is assigned only in the offline branch and is used only as a telemetry
        /// value.
        /// </summary>
        private async Task PerformLoginFlow(IApp application)
        {
            var featureFlags = string.Empty;

            // The Lazy wraps a single task for the whole method, so GetLicenseCode runs at most
            // once. Every later await of getLicenseCode.Value, in any loop pass, reuses that same
            // result and does not read the code again.
            var getLicenseCode = new Lazy<Task<string>>(() => _ApplicationLicensingService.GetLicenseCode());

            // If the user confirms the error dialog, the license manager dialog opens next;
            // dismissing it returns without opening anything.
            async Task ShowLicenseError(string title, string message)
            {
                var errorVM = new LicensingErrorViewModel(title, message, _Messenger, _Dispatcher);
                if (await _DialogService.ShowDialog(errorVM).ConfigureAwait(false))
                {
                    await _DialogService.ShowDialog<LicenseManagerViewModel>(null).ConfigureAwait(false);
                }
            }

            async Task ShowInformation(string title, string message)
            {
                // The message shows a single continue button and its result is ignored, so this
                // only pauses the flow until the user acknowledges it.
                await _DialogService.ShowMessageAsync(title, message, MessageDialogStyle.Affirmative, new MetroDialogSettings()
                {
                    AffirmativeButtonText = _StringLocalizer.GetString(LocalizationKey.LicenseDialog_DongleProvisioned_Continue_Text)
                }).ConfigureAwait(false);
            }

            // The dongle key from the feature toggle's current info is preferred, then the dongle
            // service's key, then an empty string, so telemetry never receives null.
            void SetTelemetryLicenseCode() =>
                _Telemetry.SetLicenseCode(_FeatureToggle.GetCurrentInfo().DongleKey ?? _DongleService.DongleKey ?? string.Empty);

            // Returns whether the pass may go on to the update check. Invalid and expired statuses
            // show an error, log, dispatch shutdown and return false. Success statuses show the
            // updated dialog when no activation is pending and fall through to the expiry check.
            // Any other status goes straight to the expiry check.
            async Task<bool> GetState(OnlineLicenseUpdateStatus status)
            {
                switch (status)
                {
                    case OnlineLicenseUpdateStatus.LicenseInvalid:
                        {
                            var licenseCode = await getLicenseCode.Value;
                            await ShowLicenseError(_StringLocalizer.GetString(LocalizationKey.LicenseDialog_InvalidLicense_Title_Text),
                                string.Format(CultureInfo.CurrentCulture, _StringLocalizer.GetString(LocalizationKey.LicenseDialog_InvalidLicense_Message_Text), licenseCode)).ConfigureAwait(true);
                            Log.LicenseUpdateStatusIsInvalid(Logger, licenseCode ?? "", _FeatureToggle.GetLicenseExpiration());
                            await _Dispatcher.InvokeAsync(application.Shutdown);
                            return false;
                        }
                    case OnlineLicenseUpdateStatus.LicenseExpired:
                        {
                            var licenseCode = await getLicenseCode.Value;
                            await ShowLicenseError(_StringLocalizer.GetString(LocalizationKey.LicenseDialog_LicenseExpired_Title_Text),
                                string.Format(CultureInfo.CurrentCulture, _StringLocalizer.GetString(LocalizationKey.LicenseDialog_LicenseExpired_Message_Text), licenseCode)).ConfigureAwait(true);
                            Log.LicenseUpdateStatusIsExpired(Logger, licenseCode ?? "");
                            await _Dispatcher.InvokeAsync(application.Shutdown);
                            return false;
                        }
                    case OnlineLicenseUpdateStatus.Success:
                    case OnlineLicenseUpdateStatus.DongleSuccess:
                        if (!_DongleService.NeedsActivation)
                        {
                            // The license-updated notice goes through ShowLicenseError, so
                            // confirming it also opens the license manager.
                            await ShowLicenseError(_StringLocalizer.GetString(LocalizationKey.LicenseDialog_LicenseUpdated_Title_Text),
                                _StringLocalizer.GetString(LocalizationKey.LicenseDialog_LicenseUpdated_Message_Text)).ConfigureAwait(false);
                        }
                        break;
                }

                // Expiry is compared against midnight today. An expiration yesterday fails, while
                // one at any time today, or later, passes.
                if (_FeatureToggle.GetLicenseExpiration() < DateTime.Today)
                {
                    var licenseCode = await getLicenseCode.Value;
                    await ShowLicenseError(_StringLocalizer.GetString(LocalizationKey.LicenseDialog_LicenseExpired_Title_Text),
                        string.Format(CultureInfo.CurrentCulture, _StringLocalizer.GetString(LocalizationKey.LicenseDialog_InvalidLicense_Message_Text), licenseCode)).ConfigureAwait(true);
                    Logger.LogInformation("License expired on {ExpirationDate}", _FeatureToggle.GetLicenseExpiration());
                    // Unlike the invalid and expired statuses above, this path does not dispatch
                    // shutdown. The caller only skips the update check, and the loop condition
                    // decides whether another pass runs.
                    return false;
                }

                return true;
            }

            do
            {
                // Unknown means no online update has produced a result in this pass. The branches
                // below call OnlineUpdate only while the status is still Unknown, so a result from
                // dongle provisioning is not replaced.
                var onlineUpdateStatus = OnlineLicenseUpdateStatus.Unknown;

                if (_DongleService.NeedsActivation)
                {
                    var vm = _GetProvisionDongleVMFactory();
                    if (await _DialogService.ShowDialog(vm).ConfigureAwait(false))
                    {
                        // Any status other than DongleSuccess or Success counts as a failure and
                        // is retried up to 20 times, 3 seconds apart. That is at most 21 attempts,
                        // and once retries run out the last status is returned. Exceptions are not
                        // handled by the policy and reach the catch blocks in OnStartup.
                        var policy = Policy
                            // DongleSuccess and Success are not failures — both mean the install succeeded.
                            .HandleResult<OnlineLicenseUpdateStatus>(x => x is not (OnlineLicenseUpdateStatus.DongleSuccess or OnlineLicenseUpdateStatus.Success))
                            .WaitAndRetryAsync(20, _ => TimeSpan.FromSeconds(3)); // it can take a minute to load the license.

                        onlineUpdateStatus = await policy.ExecuteAsync(async () =>
                            await _LicenseUpdateService.OnlineUpdate(true, true, true,
                                _DongleService.DongleKey ?? "", _DongleService.DonglePath).ConfigureAwait(false)
                        ).ConfigureAwait(false);

                        // The provisioned notice appears only on success. Any other final status
                        // is carried forward and reaches GetState at the end of the pass.
                        if ((onlineUpdateStatus == OnlineLicenseUpdateStatus.Success || onlineUpdateStatus == OnlineLicenseUpdateStatus.DongleSuccess))
                        {
                            await ShowInformation(_StringLocalizer.GetString(LocalizationKey.LicenseDialog_DongleProvisioned_Title_Text),
                                _StringLocalizer.GetString(LocalizationKey.LicenseDialog_DongleProvisioned_Message_Text)).ConfigureAwait(false);
                        }
                    }
                }

                var vmAgency = _GetAgencyVMFactory();

                var IsLoggedIn = false;
                // The sign-in dialog shows when the current time is past LocalLoginDate or no
                // license code exists. A null LocalLoginDate, as set at the end of a rejected
                // pass, goes through CompareTo(object), which returns a positive value for null,
                // so the dialog shows. The license code is fetched here only when the date has not
                // yet passed.
                if (DateTime.Now.CompareTo(_LastAgency.CurrentValue.LocalLoginDate) > 0
                    || string.IsNullOrWhiteSpace(await getLicenseCode.Value))
                {
                    // A pass counts as logged in only when the dialog returns true and an
                    // authentication result exists.
                    IsLoggedIn = await _DialogService.ShowDialog(vmAgency).ConfigureAwait(false) && vmAgency.AuthResult is not null;
                }

                var metricValues = new Dictionary<string, string>();

                if (IsLoggedIn)
                {
                    Logger.LogInformation("Logged in with agency {AgencyDomain}, id {AgencyId}, feature flags {FeatureFlags} and scopes {Scopes}",
                        vmAgency.AgencyDomain, vmAgency.AuthResult?.AgencyId, vmAgency.AuthResult?.FeatureFlags, vmAgency.AuthResult?.Scopes);
                    metricValues.Add("LoginMode", "Online");
                    metricValues.Add("AgencyDomain", vmAgency.AgencyDomain);

                    // With a dongle present, the dongle key drives the online update; provisioning
                    // may already have set the status, in which case no second update runs.
                    if (_DongleService.IsDonglePresent())
                    {
                        SetTelemetryLicenseCode();
                        if (onlineUpdateStatus == OnlineLicenseUpdateStatus.Unknown)
                        {
                            onlineUpdateStatus = await _LicenseUpdateService.OnlineUpdate(true, true, true, _DongleService.DongleKey ?? "",
                                _DongleService.DonglePath).ConfigureAwait(false);
                        }

                        metricValues.Add("DongleKey", _DongleService.DongleKey ?? "null");
                        metricValues.Add("DonglePath", _DongleService.DonglePath ?? "null");
                        Logger.LogInformation("Dongle key {DongleKey} and Dongle Path={DonglePath}", _DongleService.DongleKey, _DongleService.DonglePath);
                    }
                    else
                    {
                        // The null-forgiving operator holds because IsLoggedIn is true only when
                        // AuthResult is not null.
                        _FeatureToggle.WithUniversalLogin(vmAgency.AuthResult!);

                        // For universal login with any investigate feature flag, listeners are
                        // told the license changed. The status is reset to Unknown, so GetState
                        // skips its status cases and checks only expiry.
                        if (vmAgency.AuthResult is not null &&
                            vmAgency.AuthResult.HasAnyInvestigateFeatureFlag())
                        {
                            // We have successfully authenticated via universal login.
                            _Messenger.Send<LicenseUpdatedMessage>(new LicenseUpdatedMessage());
                            onlineUpdateStatus = OnlineLicenseUpdateStatus.Unknown;

                            metricValues.Add("FeatureFlags", vmAgency.AuthResult.FeatureFlags.GetValueOrDefault().ToString());
                        }
                        else
                        {
                            // Without those flags, validation falls back to the stored license
                            // code, and only when the code is non-empty and no status exists yet
                            // in this pass.
                            var licenseCode = await getLicenseCode.Value;

                            if (onlineUpdateStatus == OnlineLicenseUpdateStatus.Unknown && licenseCode != null
                                && licenseCode.Length > 0)
                            {
                                onlineUpdateStatus = await _LicenseUpdateService.OnlineUpdate(true, false, true,
                                              licenseCode, null).ConfigureAwait(false);
                            }
                            metricValues.Add("LicenseCode", licenseCode ?? "null");
                        }
                    }
                }
                else
                {
                    await _DongleService.Initialize().ConfigureAwait(false); // we need to "Initialize" dongle manager during offline mode but not under normal and updated mode as it was done already during initial update
                    metricValues.Add("LoginMode", "Offline");

                    if (_DongleService.IsDonglePresent())
                    {
                        SetTelemetryLicenseCode();

                        if (onlineUpdateStatus == OnlineLicenseUpdateStatus.Unknown)
                        {
                            onlineUpdateStatus = await _LicenseUpdateService.OnlineUpdate(true, true, true,
                                _DongleService.DongleKey ?? "", _DongleService.DonglePath).ConfigureAwait(false);
                        }

                        if (!string.IsNullOrWhiteSpace(_DongleService.DongleKey))
                        {
                            var expiration = _FeatureToggle.GetLicenseExpiration();
                            // The warning window is measured in UTC days. A license expiring later
                            // today gets no warning, one expiring in 14 days is warned, and one
                            // expiring in 15 days is not.
                            if (expiration.Date > DateTime.UtcNow.Date && expiration.Date <= DateTime.UtcNow.AddDays(14d).Date)
                            {
                                await ShowInformation(
                                    _StringLocalizer.GetString(LocalizationKey.LicenseDialog_LicenseExpires2Weeks_Title_Text, _DongleService.DongleKey.ToUpperInvariant()),
                                    _StringLocalizer.GetString(LocalizationKey.LicenseDialog_LicenseExpires2Weeks_Message_Text, expiration.ToLocalTime().ToLongDateString())).ConfigureAwait(false);
                            }
                        }

                        metricValues.Add("DongleKey", _DongleService.DongleKey ?? "null");
                        metricValues.Add("DonglePath", _DongleService.DonglePath ?? "null");

                        Logger.LogInformation("Dongle key {DongleKey} and Dongle Path={DonglePath}", _DongleService.DongleKey, _DongleService.DonglePath);
                    }
                    else
                    {
                        if (onlineUpdateStatus == OnlineLicenseUpdateStatus.Unknown)
                        {
                            var licenseKey = await getLicenseCode.Value;
                            if (!string.IsNullOrWhiteSpace(licenseKey))
                            {
                                // Offline was being handled above but not in this case. Validate the Offline license key
                                onlineUpdateStatus = await _LicenseUpdateService.OnlineUpdate(true, false, true,
                                    licenseKey, null).ConfigureAwait(false);
                                metricValues.Add("LicenseCode", licenseKey);
                            }
                        }
                    }

                    // The feature flag name depends only on IsLiteVersion and is recorded solely
                    // as a telemetry metric.
                    featureFlags = _FeatureToggle.IsLiteVersion() ?
                                            FeatureFlags.NorderioInvestigate.ToString() :
                                            FeatureFlags.NorderioInvestigatePro.ToString();
                    metricValues.Add("FeatureFlags", featureFlags);
                    // The product name and licensed number are only logged and sent as metrics;
                    // null values are recorded as "null".
                    var productName = await _ApplicationLicensingService.GetLicenseProductName().ConfigureAwait(false);
                    var licensedNumber = await _ApplicationLicensingService.GetLicenseNorderioAXNumber().ConfigureAwait(false);
                    metricValues.Add("StoreName", productName ?? "null");
                    metricValues.Add("LicensedNumber", licensedNumber ?? "null");

                    Logger.LogInformation("Login chosen Store Name = {StoreName}", productName);
                    Logger.LogInformation("Login chosen License Code = {LicenseCode}", licensedNumber);
                }

                // One startup event is sent per pass whichever branch ran. The keys added within
                // any single branch are distinct, which matters because Dictionary.Add throws on a
                // duplicate key.
                metricValues.Add("DeviceHardwareId", _DeviceInformation.GetHardwareId() ?? "null");
                _Telemetry.TrackEvent("NorderioInvestigateVPN_Startup", metricValues, null);

                // With no sign-in and no license code, the user chooses between trying again and
                // exiting. Exit dispatches shutdown, and try again lets the loop condition decide
                // whether to repeat.
                if (!IsLoggedIn && string.IsNullOrWhiteSpace((await getLicenseCode.Value)))
                {
                    Log.NoLocalLicenseDetected(Logger);

                    if (await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.ApplicationStartup_MissingLicense_Title),
                            _StringLocalizer.GetString(LocalizationKey.ApplicationStartup_MissingLicense_Message),
                            MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings()
                            {
                                AffirmativeButtonText = _StringLocalizer.GetString(LocalizationKey.ApplicationStartup_MissingLicense_TryAgain),
                                NegativeButtonText = _StringLocalizer.GetString(LocalizationKey.ApplicationStartup_MissingLicense_Exit)
                            }) == MessageDialogResult.Negative)
                    {
                        await _Dispatcher.InvokeAsync(application.Shutdown).ConfigureAwait(false);
                    }
                }

                // GetState runs only when the user is logged in or a license code exists, because
                // of short-circuiting. The update check happens only when GetState also returns
                // true.
                if ((IsLoggedIn || !string.IsNullOrWhiteSpace((await getLicenseCode.Value)))
                    && await GetState(onlineUpdateStatus).ConfigureAwait(false))
                {
                    await CheckForUpdates().ConfigureAwait(false);
                }
                else if (onlineUpdateStatus is OnlineLicenseUpdateStatus.Unknown or OnlineLicenseUpdateStatus.Success or OnlineLicenseUpdateStatus.DongleSuccess)
                {
                    _LastAgency.Update(x => x.LocalLoginDate = null);
                }
            }
            while (!_FeatureToggle.AllowRun());
        }

        private async Task CheckForUpdates() => await _ApplicationUpdate.CheckForUpdate(true).ConfigureAwait(false);

        private async Task InitializeEsri()
        {
            // The key is fetched without cancellation and a null result becomes an empty string.
            // It is written to the process-wide ArcGIS runtime setting, and only after login and
            // terms have passed.
            var apiKey = await _MapLicensingService.GetApiKeyAsync(CancellationToken.None).ConfigureAwait(false) ?? string.Empty;
            ArcGISRuntimeEnvironment.ApiKey = apiKey;
        }
    }

}
