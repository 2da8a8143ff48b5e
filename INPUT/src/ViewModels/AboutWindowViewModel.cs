using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Interfaces;
using INPUT.Lib.Messages;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Models;
using INPUT.Pdf;
using INPUT.Properties;

using Microsoft.Extensions.Options;

namespace INPUT.ViewModels;

/// <summary>
/// Constructor arguments are checked for null as fields initialize, so a missing dependency fails
/// at construction rather than on first use.
/// </summary>
[Description("About")]
public sealed partial class AboutWindowViewModel(IOptions<ReleaseChannelOptions> channel, 
                                         IDialogService dialogService, 
                                         ILocalizer stringLocalizer, 
                                         ITaskRunner taskRunner,
                                         IMessenger messenger,
                                         Func<CancellationManager, ExportAboutJob> exportAboutJobFactory,
                                         IOpenSourceLicenseService openSourceLicenseService) 
    : ObservableObject
{
    #region IOptions<ReleaseChannelOptions> Channel
    private IOptions<ReleaseChannelOptions> Channel { get; } = channel ?? 
        throw new ArgumentNullException(nameof(channel));

    /// <summary>
    /// Gets the app version e.g. "v6.3.x"
    /// </summary>
    public string Version => Channel.Value.Display;
    #endregion

    #region IDialogService _DialogService
    private readonly IDialogService _DialogService = dialogService ?? 
        throw new ArgumentNullException(nameof(dialogService));
    #endregion

    #region ILocalizer _StringLocalizer
    private readonly ILocalizer _StringLocalizer = stringLocalizer ?? 
        throw new ArgumentNullException(nameof(stringLocalizer));
    #endregion

    #region ITaskRunner _TaskRunner
    private readonly ITaskRunner _TaskRunner = taskRunner ?? 
        throw new ArgumentNullException(nameof(taskRunner));
    #endregion

    #region IMessenger _Messenger
    private readonly IMessenger _Messenger = messenger ?? 
        throw new ArgumentNullException(nameof(messenger));
    #endregion

    #region Func<CancellationManager, ExportAboutJob> _ExportAboutJobFactory
    private readonly Func<CancellationManager, ExportAboutJob> _ExportAboutJobFactory = exportAboutJobFactory ?? 
        throw new ArgumentNullException(nameof(exportAboutJobFactory));
    #endregion

    /// <summary>
    /// Gets the app name e.g. "INPUT" or "Input Exporter"
    /// </summary>
    public string AppName => Channel.Value.AppName;

    /// <summary>
    /// Gets the copyright notice
    /// </summary>
    public string CopyrightNotice => Channel.Value.CopyrightNotice;

    #region IOpenSourceLicenseService _OpenSourceLicenseService
    private readonly IOpenSourceLicenseService _OpenSourceLicenseService = openSourceLicenseService ?? 
        throw new ArgumentNullException(nameof(openSourceLicenseService));
    #endregion

    #region IReadOnlyList<OpenSourceLicense> _OpenSourceLicenses
    private IReadOnlyList<OpenSourceLicense>? _OpenSourceLicenses;

    /// <summary>
    /// Built lazily and cached; an empty service result gives an empty list and a PDF with no
    /// license pages.
    /// </summary>
    public IReadOnlyList<OpenSourceLicense> OpenSourceLicenses => _OpenSourceLicenses ??= 
        [.. LoadLicenses().OrderBy(l => l.Name)];

    /// <summary>
    /// Gets all open source licenses from the service.
    /// </summary>
    private IEnumerable<OpenSourceLicense> LoadLicenses() => _OpenSourceLicenseService.LoadLicenses();
    #endregion

    #region IAsyncRelayCommand ExportLicenseInfoCommand
    // Let the [RelayCommand] generator know the ExportLicenseInfoCommand
    // will use async Task from ExportLicenseInfo()
    [RelayCommand]
    public async Task ExportLicenseInfo()
    {
        string? filePath = null;

        // The runner returns the inner task, so it is awaited twice: once for the started work,
        // once for its result. The outer filePath is overwritten by the value returned here, so it
        // is null on cancel, failure or no choice.
        filePath = await (await _TaskRunner.RunAsync<Task<string?>>(async () =>
        {
            DialogData dialogData = DialogData.Pdf with { FileName = _StringLocalizer.GetString(LocalizationKey.AboutDialog_DefaultPdfFileName_Text) };

            // NOTE: DialogService.GetFileSavePath will ALWAYS
            // return a null or valid file path (i.e. will never
            // return invalid file path). If the directory provided
            // is invalid it will default to "My Documents"
            filePath = await _DialogService.GetFileSavePath(dialogData).ConfigureAwait(false);

            // A cancelled save dialog ends the export before any job is created or file is
            // touched.
            if (filePath is null)
            {
                return null;
            }

            // Each export gets its own manager; the token is taken before the job is marked as
            // processing so cancellation from the job reaches this loop.
            CancellationManager manager = new();
            ExportAboutJob job = _ExportAboutJobFactory(manager);
            CancellationToken taskProgressCancelToken = manager.GetNextToken();
            job.State = ProgressState.Processing;

            try
            {
                // The header is upper-cased with the current culture, so the result follows the UI
                // language rules.
                PdfDocumentConfiguration configuration = new PdfDocumentConfiguration()
                {
                    Header = _StringLocalizer.GetString(LocalizationKey.AboutDialog_PdfHeader_Text).ToUpper(CultureInfo.CurrentCulture)
                };

                using Stream stream = File.Create(filePath);
                using PdfExportManager pdfExportManager = new(configuration, stream);

                #region INPUT - {AppVersion} Copyright
                // INPUT - v.X.Y & v.W.Z Copyright
                pdfExportManager.Add(new PdfTextElement(AppName + Environment.NewLine, PdfFontStyle.Title));

                // v.X.Y & v.W.Z
                pdfExportManager.Add(new PdfTextElement(Version + Environment.NewLine, PdfFontStyle.Body));

                pdfExportManager.Add(new PdfTextElement(_StringLocalizer.GetString(LocalizationKey.AboutDialog_CalreroVideoSolutionsCopyright_Text) + Environment.NewLine, PdfFontStyle.Body));

                // All Rights Reserved.
                pdfExportManager.Add(new PdfTextElement(_StringLocalizer.GetString(LocalizationKey.AboutDialog_AllRightsReserved_Text) + Environment.NewLine, PdfFontStyle.Body));

                // Unauthorized reproduction or distribution of this software, or any portion of it, may result in severe civil and criminal penalties, and will be prosecuted to the maximum extent possible under the law.
                pdfExportManager.Add(new PdfTextElement(Environment.NewLine + _StringLocalizer.GetString(LocalizationKey.AboutDialog_UnauthorizedReproduction_Text) + Environment.NewLine, PdfFontStyle.Body));
                #endregion

                #region separator
                // NOTE: horizontal separator
                pdfExportManager.AddSeparator();
                #endregion

                #region INPUT - External Applications
                // INPUT - External Applications:
                pdfExportManager.Add(new PdfTextElement(_StringLocalizer.GetString(LocalizationKey.AboutDialog_ThirdPartyApps_StringFormat_Text, AppName) + Environment.NewLine, PdfFontStyle.Body2));
                #endregion

                // OpenSourceLicenses is loaded and sorted by name once on first use; later exports
                // reuse the same cached list.
                foreach (OpenSourceLicense license in OpenSourceLicenses)
                {
                    #region INPUT - External Applications
                    // Active4D
                    pdfExportManager.Add(new PdfTextElement(license.Name + Environment.NewLine, PdfFontStyle.Subtitle));

                    // NOTE: AllowCancel
                    if (taskProgressCancelToken.IsCancellationRequested)
                    {
                        // Cancellation is checked after each license name is written; the partly
                        // written file stays on disk, but returning null keeps it from being
                        // opened.
                        return null;
                    }

                    // fa4e724
                    pdfExportManager.Add(new PdfTextElement(license.License + Environment.NewLine, PdfFontStyle.Body));

                    // NOTE: new page instead of font < Body2
                    pdfExportManager.NewPage();
                    #endregion
                }

                // Success is set only after every license has been written without cancellation.
                job.State = ProgressState.Success;
            }
            catch (Exception)
            {
                // Any failure, including file creation errors, marks the job failed and returns
                // null, so nothing is opened afterwards.
                job.State = ProgressState.Failure;

                return null;
            }

            return filePath;
        }).ConfigureAwait(false)).ConfigureAwait(false);

        // NOTE: when the export is completed open the exported
        // PDF document as a file path
        if (File.Exists(filePath))
        {
            // Only reached with a path that exists; File.Exists is false for null, so cancelled,
            // failed or skipped exports send no message.
            _Messenger.Send(new SendOutputToInputFileGroupMessage(filePath, INPUT.Lib.FileList.OutputGroup.Reports));
        }
    }
    #endregion

    #region Closing
    /// <summary>
    /// Gets whether the window may close; always true.
    /// </summary>
    public Task<bool> CanClose() => Task.FromResult(true);

    /// <summary>
    /// Runs before the window closes; nothing to do.
    /// </summary>
    public Task PerformBeforeClose() => Task.CompletedTask;
    #endregion
}
