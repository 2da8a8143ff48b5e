/*
 * A view model for the license dialog. Initialize takes a snapshot of the current license from the
 * feature toggle and derives the displayed key, expiry, header, message and mailto link from it.
 * Commands let the user import a license file, check online for an updated license, open links or
 * save diagnostics. A successful import or online update reruns Initialize so that every derived
 * value is rebuilt. While an online check runs, OnlineCheckInProcess disables the import,
 * online-check and hyperlink commands.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Licensing;
using INPUT.Diagnostics;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Licensing;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Licensing;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Portable.Licensing;

namespace INPUT.ViewModels.Dialogs;

public partial class LicenseManagerViewModel : DialogViewModel
{
	public LicenseManagerViewModel(IDialogService dialogService,
							   IWriteableOptions<Authentication.LicensingOptions> licensingOptions,
							   ILicenseUpdate licenseUpdateService,
							   ILocalizer stringLocalizer,
							   IDispatcher dispatcher,
							   IOptions<InvestigateWebOptions> webOptions,
							   ILicenseFileService licenseFileService,
							   IFeatureToggle featureToggle,
							   ILogger<LicenseManagerViewModel> logger,
							   IMessenger messenger,
							   IDiagnosticsService diagnosticsService,
							   IEmailService emailService) : base(messenger, dispatcher)
	{
		// Design-time sample values. Initialize still runs after the guards below, so in the
		// designer these values are replaced by whatever the injected services return.
		if (CommunityToolkit.Mvvm.WpfMvvmExtensions.IsInDesignMode)
		{
			LicenseKey = "KEY";
			LicenseExpiration = DateTime.Today.AddDays(7);
			LicenseHeader = "License Information";
		}

		_DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
		_LicensingOptions = licensingOptions ?? throw new ArgumentNullException(nameof(licensingOptions));
		_LicenseUpdateService = licenseUpdateService ?? throw new ArgumentNullException(nameof(licenseUpdateService));
		_StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
		_Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
		_WebOptions = webOptions ?? throw new ArgumentNullException(nameof(webOptions));
		_LicenseFileService = licenseFileService ?? throw new ArgumentNullException(nameof(licenseFileService));
		_FeatureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
		_Logger = logger ?? throw new ArgumentNullException(nameof(logger));
		_DiagnosticsService = diagnosticsService ?? throw new ArgumentNullException(nameof(diagnosticsService));
		_EmailService = emailService ?? throw new ArgumentNullException(nameof(emailService));
		
		// Every command shares the same predicate, so all three are disabled together while an
		// online check is running.
		ImportLicenseCommand = new RelayCommand(OnImportLicense, IsNotCheckingOnline);

		HyperlinkCommand = new RelayCommand<string>(OnHyperlink, IsNotCheckingOnline);

		// Both body templates must be loaded before Initialize runs, because InitializeEmailLink
		// formats one of them into MailTo.
		EmailBody = _StringLocalizer.GetString(LocalizationKey.LicenseManager_EmailBody_Format_Text);
		DongleEmailBody = _StringLocalizer.GetString(LocalizationKey.LicenseManager_DongleEmailBody_Format_Text);

		CheckOnlineForLicenseCommand = new RelayCommand(OnCheckOnlineForLicense, IsNotCheckingOnline);

		Initialize();
	}

	private void Initialize()
	{
		// Stored as a snapshot. HasSupportEndDate, LicenseExpirationMessage, LicenseExpirationText
		// and InitializeEmailLink all read this field rather than querying the feature toggle
		// again.
		var currentLicenseInfo = _FeatureToggle.GetCurrentInfo();
		_CurrentLicenseData = currentLicenseInfo;

		// If the snapshot has no parsed license, the key is null; the dongle branch below later
		// replaces it with the catalog number.
		var key = _CurrentLicenseData.License?.GetAttribute(LicenseAttribute.KEY);
		LicenseKey = key;

		var expiration = _FeatureToggle.GetLicenseExpiration();
		LicenseExpiration = expiration;


		// Empty while the expiration is today or later. An expiration of today at any time
		// compares as not expired against DateTime.Today at midnight, while yesterday selects the
		// lite or full support-expired text.
		LicenseExpiredText = LicenseExpiration >= DateTime.Today ?
			string.Empty :
			_FeatureToggle.IsLiteVersion() ? _StringLocalizer.GetString(LocalizationKey.LicenseManager_SupportExpired_Lite_Text) : _StringLocalizer.GetString(LocalizationKey.LicenseManager_SupportExpired_Full_Text);

		if (!string.IsNullOrEmpty(LicenseExpiredText))
		{
			_Logger.LogInformation($"License expiration date is {LicenseExpiration}");
		}

		// Runs before the dongle or key branch, so MailTo is built with the KEY attribute, not the
		// dongle catalog number. The branch that follows then sets Action and LicenseMessage
		// again.
		InitializeEmailLink();

		// LicenseData is computed on each read, so raising the change here makes bindings fetch
		// fresh diagnostics after a reload.
		OnPropertyChanged(nameof(LicenseData));

		if (_FeatureToggle.IsDongleLicense())
		{
			SetDongleKeyInfo();
		}
		else
		{
			SetLicenseKeyInfo();
		}
	}

	private void SetLicenseKeyInfo()
	{
		IdString = _StringLocalizer.GetString(LocalizationKey.LicenseManager_LicenseKey_Text);
		IdStringHelp = _StringLocalizer.GetString(LocalizationKey.LicenseManager_LicenseKey_Help_Text);
		Action = _StringLocalizer.GetString(LocalizationKey.LicenseManager_LicenseKey_Action_Text);
		EmailButtonText = _StringLocalizer.GetString(LocalizationKey.LicenseManager_LicenseKey_EmailButton_Text);
	}

	/// <summary>
	/// Reads the feature toggle on every access instead of using the stored snapshot.
	/// </summary>
	public string HardwareId => _FeatureToggle.GetCurrentInfo().HardwareId;

	private void SetDongleKeyInfo()
	{
		// For dongle licenses the catalog number is shown in place of the license key.
		LicenseKey = _FeatureToggle.GetAttribute(LicenseAttribute.CATALOG_NUMBER);
		var currentLicenseInfo = _FeatureToggle.GetCurrentInfo();

		IdString = _StringLocalizer.GetString(LocalizationKey.LicenseManager_DongleKey_Text);
		IdStringHelp = _StringLocalizer.GetString(LocalizationKey.LicenseManager_DongleKey_Help_Text);
		Action = _StringLocalizer.GetString(LocalizationKey.LicenseManager_DongleKey_Action_Text);
		EmailButtonText = _StringLocalizer.GetString(LocalizationKey.LicenseManager_DongleKey_EmailButton_Text);

		bool correctDongleInserted = IsCorrectDongleInserted(currentLicenseInfo);

		// Replaces whatever message InitializeEmailLink set. With a valid dongle it shows the
		// hardware id; otherwise it clears the message to empty.
		LicenseMessage = correctDongleInserted
			? _StringLocalizer.GetString(LocalizationKey.LicenseManager_DongleKey_LicenseMessage_Text,
				currentLicenseInfo.HardwareId)
			: string.Empty;
	}
	
	private static bool IsCorrectDongleInserted(LicenseData currentLicenseInfo)
	{
		// Both flags are required: a failed check on a dongle, or a successful non-dongle license,
		// both count as not inserted.
		bool correctDongleInserted = currentLicenseInfo.Success && currentLicenseInfo.IsDongleLicense;
		return correctDongleInserted;
	}

	/// <summary>
	/// Persisted in the writable licensing options under Name. The setter silently ignores null,
	/// empty or too-short input, so "ab" is dropped while "abc" is saved and raises the change
	/// notification.
	/// </summary>
	public string MachineId
	{
		get => _LicensingOptions.CurrentValue.Name;
		set
		{
			if (string.IsNullOrEmpty( value )) return;
			if (value.Length < 3 ) return;
			_LicensingOptions.Update(x => x.Name = value);
			OnPropertyChanged(nameof(MachineId));
		}
	}

	public bool IsDongleLicense => _FeatureToggle.IsDongleLicense();

	/// <summary>
	/// Two overloads are needed because RelayCommand and RelayCommand&lt;string&gt; require
	/// different CanExecute signatures; the string argument is ignored.
	/// </summary>
	private bool IsNotCheckingOnline()
	{
		return !OnlineCheckInProcess;
	}

	private bool IsNotCheckingOnline(string str)
	{
		return !OnlineCheckInProcess;
	}

	/// <summary>
	/// True only when the snapshot check succeeded and the MODE attribute equals the
	/// SupportSubscriptionBased enum name.
	/// </summary>
	public bool HasSupportEndDate
	{
		get
		{
			var licenseType = _FeatureToggle.GetAttribute(LicenseAttribute.MODE);
			if (!_CurrentLicenseData.Success) return false;

			return licenseType == InputLicenseType.SupportSubscriptionBased.ToString();
		}
	}
	public string LicenseExpirationMessage
	{
		get
		{
			var license = _CurrentLicenseData;
			// Trial licenses get the expiration wording; every other type, including a missing
			// license, gets the support end date wording.
			if (license?.License?.Type == LicenseType.Trial) return _StringLocalizer.GetString(LocalizationKey.LicenseManager_LicenseExpirationMessage_Text);
			return _StringLocalizer.GetString(LocalizationKey.LicenseManager_SupportEndDate_Text);
		}
	}

	/// <summary>
	/// Derived from Message; the Message setter raises the change for this property.
	/// </summary>
	public bool HasErrorMessage => !string.IsNullOrEmpty(Message);

	public string LicenseExpirationText
	{
		get
		{
			var license = _CurrentLicenseData?.License;
			if (license == null) return null;
			// Returns null when no license is loaded. Otherwise the expiration is converted to
			// local time and formatted as a long date with weekday in the current culture.
			return license.Expiration.ToLocalTime().ToString("dddd, MMMM dd, yyyy", System.Globalization.CultureInfo.CurrentCulture);
		}
	}

	public string LicenseData => _FeatureToggle.GetLicenseDiagnosticInformation();

	/// <summary>
	/// Picks the recipient, header, action and message for the snapshot's result, then assembles
	/// MailTo. exceptionMessage is set only for the NoPublicKey, Expired and NoLicenseFile cases
	/// and is left null otherwise.
	/// </summary>
	private void InitializeEmailLink()
	{
		// Expired licenses go to the sales address; every other result goes to support.
		EmailToSendTo = _CurrentLicenseData.Result == LicenseResult.Expired ? _WebOptions.Value.EmailSales : _WebOptions.Value.EmailSupport;

		string exceptionMessage = null;
		Action = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Email_Action_Text);
		var result = _CurrentLicenseData.Result;
		var expirationString = _FeatureToggle.GetAttribute(LicenseAttribute.MODE);
		// Default header; only the Success and Expired cases replace it.
		LicenseHeader = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Email_LicenseHeader_Default_Text);
		switch (result)
		{
			case LicenseResult.Success:
				LicenseMessage = null;
				// The lite header takes no argument, while the full header is formatted with the
				// MODE attribute value.
				if(_FeatureToggle.IsLiteVersion())
					LicenseHeader = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Email_LicenseHeader_Lite_Text);
				else
					LicenseHeader = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Email_LicenseHeader_Full_Text, expirationString);
				break;

			case LicenseResult.NoPublicKey:
				LicenseMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Message_NoPublicKey_Text);
				exceptionMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_MailTo_NoPublicKey_Text);
				break;

			case LicenseResult.Expired:
				Action = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Action_Expired_Text);
				LicenseHeader = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Email_LicenseHeader_Full_Text, expirationString);
				exceptionMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_MailTo_Expired_Text);
				LicenseMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Message_Expired_Text);
				break;

			case LicenseResult.NoLicenseFile:
				Action = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Action_NoLicense_Text);
				exceptionMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_MailTo_NoLicense_Text);
				LicenseMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Message_NoLicense_Text);
				break;

			case LicenseResult.NoHardwareId:
				LicenseMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Message_NoHardwareId_Text);
				break;
			
			case LicenseResult.HardwareIdDeactivated:
				LicenseMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Message_HardwareIdDeactivated_Text, _CurrentLicenseData.HardwareId, _WebOptions.Value.EmailSupport);
				break;

			case LicenseResult.InvalidHardwareId:
				LicenseMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Message_InvalidHardwareId_Text, _CurrentLicenseData.HardwareId);
				break;
			case LicenseResult.InvalidDongle:
				LicenseMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Message_InvalidDongle_Text, _WebOptions.Value.EmailSupport);
				break;
			// Any result not listed above gets the generic error message with the support address.
			default:
				exceptionMessage = null;
				LicenseMessage = _StringLocalizer.GetString(LocalizationKey.LicenseManager_Message_DefaultError_Text, _WebOptions.Value.EmailSupport);
				break;
		}

		// Uses the same Expired test as the recipient choice, so the sales address always pairs
		// with the sales designator.
		var designator = _CurrentLicenseData.Result == LicenseResult.Expired
			? _StringLocalizer.GetString(LocalizationKey.LicenseManager_EmailDesignator_Sales_Text)
			: _StringLocalizer.GetString(LocalizationKey.LicenseManager_EmailDesignator_Support_Text);

		var emailSubject = _StringLocalizer.GetString(LocalizationKey.LicenseManager_EmailSubject_Text, designator);
		var body = IsDongleLicense ? DongleEmailBody : EmailBody;

		// Fills EmailLink with recipient, subject and body. The body template itself receives
		// exceptionMessage as {0}, LicenseKey as {1} and the designator as {2}, both formatted
		// with the invariant culture.
		MailTo = string.Format(System.Globalization.CultureInfo.InvariantCulture, EmailLink, EmailToSendTo, emailSubject,
			string.Format(System.Globalization.CultureInfo.InvariantCulture, body, exceptionMessage, LicenseKey, designator));
	}

	public string Message
	{
		get => _Message;
		set 
		{ 
			// Also notifies HasErrorMessage, because that property is computed from Message.
			SetProperty(ref _Message, value);
			OnPropertyChanged(nameof(HasErrorMessage));
		}
	}

	public string LicenseMessage
	{
		get => _LicenseMessage;
		set => SetProperty(ref _LicenseMessage, value);
	}

	public string LicensingAssistanceText
	{
		get
		{
			// The assistance text depends on the live dongle check, not on the snapshot.
			if (!IsDongleLicense)
			{
				return _StringLocalizer.GetString(LocalizationKey.LicenseManager_LicensingAssistance_License_Text);
			}

			return _StringLocalizer.GetString(LocalizationKey.LicenseManager_LicensingAssistance_Dongle_Text);
		}
	}

	const string EmailLink = "mailto:{0}?subject={1}&body={2}";

	/// <summary>
	/// The Uri constructor throws on a relative or malformed string. Shell execute hands the
	/// absolute URI to the system's default handler.
	/// </summary>
	private static void OnHyperlink(string link)
	{
		var uri = new Uri(link);
		var psi = new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true };
		Process.Start(psi);
	}

	/// <summary>
	/// Re-prompts after each invalid file and exits only when the user cancels the file dialog or a
	/// valid license is imported.
	/// </summary>
	private async void OnImportLicense()
	{
		while (true)
		{
			var data = new DialogData(FileFilters.LICENSE);
			var file = _DialogService.GetFileFromUser(data);
			if (file is null) break;
			if (_LicenseFileService.ValidateLicenseFromPath(file.FullName))
			{
				//if it is a dongle, we need to get the existing location
				var existingLicenseDirectoryName = IsDongleLicense ?
					new FileInfo(_FeatureToggle.GetCurrentInfo().LicensePath).DirectoryName :                          //existing license directory
					null;
				
				_FeatureToggle.ImportLicenseFile(file, existingLicenseDirectoryName);
				// Closes the dialog and broadcasts the update, then reloads the view state and
				// sets IsActivated so the caller can see that activation succeeded.
				NegativeCommand.Execute(null);
				_ = Messenger.Send(new LicenseUpdatedMessage());
				Initialize();
				IsActivated = true;
				break;
			}
			else
			{
				await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.LicenseManager_InvalidLicenseTitle), _StringLocalizer.GetString(LocalizationKey.LicenseManager_InvalidLicense));
			}
		}
	}

	/// <summary>
	/// Runs diagnostics and saves the results to the file system
	/// </summary>
	[RelayCommand]
	private async Task RunDiagnostics()
	{
		string? saveFile=null;
		string? diagnosticsText=null;
		var dialogData = new DialogData(FileFilters.TEXT) { FileName = "Diagnostics.txt" };
		// Cancelling the save dialog returns before diagnostics are run.
		saveFile = await _DialogService.GetFileSavePath(dialogData);
		if (saveFile == null) return;
		diagnosticsText = await _DiagnosticsService.RunDiagnosticsAsync();
		// The same diagnostics text that is written to the file is reused below as the email body.
		await File.WriteAllTextAsync(saveFile, diagnosticsText).ConfigureAwait(false);
	
		var result = await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.LicenseManager_DiagnosticsMessage_Title),
			_StringLocalizer.GetString(LocalizationKey.LicenseManager_DiagnosticsMessage_Body),
			MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative);

		// Only the affirmative answer opens the email client. The subject falls back to an empty
		// assembly title when none is available.
		if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative) {
			var subject = _StringLocalizer.GetString(LocalizationKey.INPUT_DIAGNOSTICS_SUBJECT, AssemblyEx.GetAssemblyTitle() ?? "");
			_EmailService.LaunchEmailClient(_WebOptions.Value.EmailSupport, subject, diagnosticsText);
		}
	}

	/// <summary>
	/// Sets the in-progress flag first; the finally block clears it on every exit path, including
	/// the early return for a missing license path and any exception.
	/// </summary>
	private async Task CheckForNewLicense()
	{
		try
		{
			OnlineCheckInProcess = true;

			var licensePath = _FeatureToggle.GetCurrentInfo().LicensePath;

			if (licensePath == null) return;

			// A dongle update targets the current license's directory; a non-dongle update passes
			// null.
			var licenseDirectory =
			   IsDongleLicense ?
			   new System.IO.FileInfo(licensePath).DirectoryName :
			   null;

			var result = await _LicenseUpdateService.OnlineUpdate(false, IsDongleLicense, false, LicenseKey, licenseDirectory);

			// Only the two success statuses reload the view. Every other status leaves the
			// displayed state unchanged.
			if (result == OnlineLicenseUpdateStatus.Success || result == OnlineLicenseUpdateStatus.DongleSuccess)
			{
				Initialize();
			}
		}
		finally
		{
			OnlineCheckInProcess = false;
		}
	}

	/// <summary>
	/// An async void wrapper that lets the parameterless RelayCommand start the asynchronous check.
	/// </summary>
	private async void OnCheckOnlineForLicense()
	{
		await CheckForNewLicense();
	}

	/// <summary>
	/// The setter re-raises CanExecuteChanged through the dispatcher for all three commands, so
	/// they disable when a check starts and re-enable when it ends.
	/// </summary>
	public bool OnlineCheckInProcess
	{
		get => _OnlineCheckInProcess;
		set
		{
			SetProperty(ref _OnlineCheckInProcess, value);
			CommunityToolkit.Mvvm.WpfMvvmExtensions.DispatchCanExecuteChanged(CheckOnlineForLicenseCommand, _Dispatcher);
			CommunityToolkit.Mvvm.WpfMvvmExtensions.DispatchCanExecuteChanged(ImportLicenseCommand, _Dispatcher);
			CommunityToolkit.Mvvm.WpfMvvmExtensions.DispatchCanExecuteChanged(HyperlinkCommand, _Dispatcher);
		}
	}

	public string OnlineLicenseMessage
	{
		get => _OnlineLicenseMessage;
		set => SetProperty(ref _OnlineLicenseMessage, value);
	}

    public DateTime LicenseExpiration
    {
        get => _LicenseExpiration;
        set => SetProperty(ref _LicenseExpiration, value);
    }

	public string LicenseKey
	{
		get => _LicenseKey;
		set => SetProperty(ref _LicenseKey, value);
	}

	public string IdStringHelp
	{
		get => _IdStringHelp;
		set => SetProperty(ref _IdStringHelp, value);
	}

	public string IdString
	{
		get => _IdString;
		set => SetProperty(ref _IdString, value);
	}

	public RelayCommand ImportLicenseCommand { get; }
    public RelayCommand CheckOnlineForLicenseCommand { get; }
    public RelayCommand<string> HyperlinkCommand { get; }

	private string EmailBody { get; }

	private string DongleEmailBody { get; }

	/// <summary>
	/// Sales or support address chosen by InitializeEmailLink.
	/// </summary>
	public string EmailToSendTo { get; private set; }

	public bool IsExecuting
	{
		get => _IsExecuting;
		set
		{
			SetProperty(ref _IsExecuting, value);
			//this is needed to force the requery of the CanExecute method on all commands
			CommandManager.InvalidateRequerySuggested();
		}
	}

	public string Action
	{
		get => _Action;
		set => SetProperty(ref _Action, value);
	}

	/// <summary>
	/// Set by InitializeEmailLink without a change notification.
	/// </summary>
	public string MailTo { get; private set; }

	public string LicenseHeader
	{
		get => _LicenseHeader;
		set => SetProperty(ref _LicenseHeader, value);
	}

	public string LicenseExpiredText
	{
		get => _LicenseExpiredText;
		set => SetProperty(ref _LicenseExpiredText, value);
	}

	public string EmailButtonText
	{
		get => _EmailButtonText;
		set => SetProperty(ref _EmailButtonText, value);
	}

	/// <summary>
	/// If true, the license was successfully activated
	/// </summary>
	public bool IsActivated
	{
		get => _IsActivated;
		set => SetProperty(ref _IsActivated, value);
	}

	/// <summary>
	/// Null until Initialize runs; replaced on every reload.
	/// </summary>
	private LicenseData? _CurrentLicenseData;

	//services
	private readonly IDialogService _DialogService;
	/// <summary>
	/// Holds the persisted Name that backs MachineId.
	/// </summary>
	private readonly IWriteableOptions<Authentication.LicensingOptions> _LicensingOptions;
	private readonly ILicenseUpdate _LicenseUpdateService;
	private readonly IDispatcher _Dispatcher;
	private readonly IOptions<InvestigateWebOptions> _WebOptions;
	private readonly ILicenseFileService _LicenseFileService;
	private readonly ILogger<LicenseManagerViewModel> _Logger;
	private readonly ILocalizer _StringLocalizer;
	private readonly IFeatureToggle _FeatureToggle;
	private readonly IDiagnosticsService _DiagnosticsService;
	private readonly IEmailService _EmailService;

	private string _IdString;
	private string _IdStringHelp;
	private string _LicenseKey;
	private DateTime _LicenseExpiration;
	private string _OnlineLicenseMessage;
	private bool _OnlineCheckInProcess;
	private string _LicenseMessage;
    private bool _IsExecuting;
    private string _Action;
    private string _LicenseHeader;
    private string _LicenseExpiredText;
    private string _EmailButtonText;
    private bool _IsActivated;
    private string _Message;
}
