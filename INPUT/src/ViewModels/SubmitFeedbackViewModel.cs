/*
 * View model for the feedback dialog. Its generated command asks the user for a zip path and
 * closes the dialog. It then fills the zip with the user's report text, a screenshot and logs, and
 * truncates them. Last, it opens the email client with a localized body that includes license
 * diagnostics. Any failure after a path is chosen is logged and shown in an error dialog instead
 * of being rethrown.
 */
using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services.Support;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.IO.Compression;

namespace INPUT.ViewModels
{
  public partial class SubmitFeedbackViewModel : ObservableRecipient, IRequestClose
  {
    private readonly IDialogService _DialogService;
    private readonly IEmailService _EmailService;
    private readonly ILocalizer _StringLocalizer;
    private readonly IFeedbackDataProvider _FeedbackData;
    private readonly ILogger<SubmitFeedbackViewModel> _Logger;
    private readonly IFeatureToggle _FeatureToggle;
    private readonly IOptions<InvestigateWebOptions> _WebOptions;

    /// <summary>
    /// Backs the generated ErrorReport property, the user's text written into the archive; it may
    /// be null.
    /// </summary>
    [ObservableProperty]
    private string? _ErrorReport;

    public event EventHandler<EventArgs>? RequestClose;

    public SubmitFeedbackViewModel(
      IDialogService dialogService,
      IEmailService emailService,
      ILocalizer stringLocalizer,
      IMessenger messenger,
      IFeedbackDataProvider feedbackData,
      IFeatureToggle featureToggle,
      IOptions<InvestigateWebOptions> webOptions,
      ILogger<SubmitFeedbackViewModel> logger)
      : base(messenger)
    {
      // Every dependency except the messenger is checked here; the messenger goes to the base
      // class unchecked.
      _DialogService = dialogService ?? throw new ArgumentNullException( nameof( dialogService ) );
      _EmailService = emailService ?? throw new ArgumentNullException( nameof( emailService ) );
      _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException( nameof( stringLocalizer ) );
      _FeedbackData = feedbackData ?? throw new ArgumentNullException( nameof( feedbackData ) );
      _FeatureToggle = featureToggle ?? throw new ArgumentNullException( nameof( featureToggle ) );
      _WebOptions = webOptions ?? throw new ArgumentNullException( nameof( webOptions ) );
      _Logger = logger ?? throw new ArgumentNullException( nameof( logger ) );
    }

    [RelayCommand]
    private async Task GenerateErrorReport()
    {
      var filePath = await _DialogService.GetFileSavePath( new DialogData( [ "Zip files (*.zip)|*.zip" ] )
      {
        FileName = $"INPUT41_Feedback_{_FeatureToggle.GetLicenseCodeOrAgencyName()}_{DateTime.Now:yyyy-MM-ddTHH.mm}"
      } );

      // An empty or whitespace path ends the command before any file is created or the dialog is
      // closed.
      if ( string.IsNullOrWhiteSpace( filePath ) )
        return;

      try
      {
        // The dialog is asked to close before the archive is built, so it is already gone if a
        // later step fails.
        RequestClose?.Invoke( this, EventArgs.Empty );
        var logs = string.Empty;

        // The archive is disposed before the stream, so the zip is finished and the file released
        // before Truncate reopens it by path.
        using ( var fileStream = File.Create( filePath ) )
        using ( var archive = new ZipArchive( fileStream, ZipArchiveMode.Create ) )
        {
          // With ConfigureAwait(false), the code after these awaits, including the email launch
          // and the catch block, may run off the UI thread.
          await _FeedbackData.AddReport( archive, ErrorReport ).ConfigureAwait( false );
          await _FeedbackData.AddScreenshot( archive ).ConfigureAwait( false );
          logs = await _FeedbackData.AddLogs( archive, fileStream ).ConfigureAwait( false );
        }

        // Truncate the report and logs because we will email them to support.  We don't
        // want to contribute to the email file size problem.
        _FeedbackData.Truncate( filePath, logs );

        var message = _StringLocalizer.GetString( LocalizationKey.SubmitFeedback_EmaiBody_Text );
        // A null assembly title becomes an empty string argument.
        var subject = _StringLocalizer.GetString( LocalizationKey.SubmitFeedback_EmailSubject_Text, AssemblyEx.GetAssemblyTitle() ?? "" );

        // The body is built as: message, blank line, disclaimer, blank line, the license-key line,
        // then the diagnostic text.
        message += Environment.NewLine + Environment.NewLine + _StringLocalizer.GetString( LocalizationKey.SubmitFeedback_EmailDisclaimer_Text ) + Environment.NewLine + Environment.NewLine + _StringLocalizer.GetString( LocalizationKey.LicenseManager_LicenseKey_Text ) + ": " + _FeatureToggle.GetAttribute( LicenseAttribute.LicenseKey ) + Environment.NewLine + _FeatureToggle.GetLicenseDiagnosticInformation();
        _EmailService.LaunchEmailClient( _WebOptions.Value.EmailSupport, subject, message );
      }
      catch ( Exception ex )
      {
        // Any exception in the try is caught here, including one from File.Create.
        _Logger.LogError( ex, "Unable to prepare feedback email." );
        await _DialogService.ShowMessageAsync(
          _StringLocalizer.GetString( LocalizationKey.Dialog_ErrorTitle_Text ),
          _StringLocalizer.GetString( LocalizationKey.SubmitFeedback_ErrorDialog_Message_Text ) );
      }
    }

    /// <summary>
    /// Always reports that the dialog may close.
    /// </summary>
    public Task<bool> CanClose()
    {
      return Task.FromResult( true );
    }
  }
}
