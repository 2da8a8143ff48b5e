/*
 * Fetches a license file named by a license code from the configured storage, checks it, imports
 * it, and tells the user the outcome. OnlineUpdate downloads the file to a temp path, and
 * NewLicenseFound validates and imports it into either the dongle path or the current license
 * path. LicenseDownloadCompleteMessage then turns the resulting status into a localized dialog
 * through Message, and the temp file is deleted afterwards. FeatureToggle is read several times
 * and is the source of the current license, hardware ID and license path.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;
using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Lib.Licensing;
using INPUT.Licensing;
using INPUT.Localization;
using INPUT.Properties;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace INPUT.Services
{

    public class LicenseUpdateService : ILicenseUpdate
    {

        /// <summary>
        /// Shows the result dialogs. Every message passes through Message, which also logs it.
        /// </summary>
        private IDialogService DialogService { get; }

        /// <summary>
        /// Supplies LicenseStorage, the base URI for downloads, and EmailSupport, which is inserted
        /// into most failure messages.
        /// </summary>
        private IOptions<InvestigateWebOptions> Options { get; }

        private IFeatureToggle FeatureToggle { get; }

        private ILocalizer StringLocalizer { get; }

        private ITempFileManager TempFileManager { get; }

            private ILicenseFileService LicenseFileService { get; }

            /// <summary>
            /// Injected by the caller and never disposed by this service.
            /// </summary>
            private HttpClient HttpClient { get; }

        private ILogger<LicenseUpdateService> Logger { get; }



        /// <summary>
        /// All eight dependencies are required, and a null for any of them throws
        /// ArgumentNullException.
        /// </summary>
        public LicenseUpdateService(IDialogService dialogService, IOptions<InvestigateWebOptions> options, IFeatureToggle featureToggle, ILocalizer stringLocalizer, HttpClient httpClient, ITempFileManager tempFileManager, ILicenseFileService licenseFileService, ILogger<LicenseUpdateService> logger)
        {
            DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            Options = options ?? throw new ArgumentNullException(nameof(options));
            FeatureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
            StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
            HttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
            LicenseFileService = licenseFileService ?? throw new ArgumentNullException(nameof(licenseFileService));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }



        /// <summary>
        /// A blank or whitespace licenseCode throws before any download. Download failures are
        /// returned as a status without a dialog. Any other exception that occurs after the
        /// download still deletes the temp file before it propagates.
        /// </summary>
        public async Task<OnlineLicenseUpdateStatus> OnlineUpdate(bool silent, bool isDongleLicense, bool silentOnSuccess, string licenseCode, string donglePath)
        {
            Guard.IsNotNullOrWhiteSpace(licenseCode, nameof(licenseCode));

            // This snapshot is taken before any import. The hardware ID shown in the later
            // messages therefore comes from the state at the start of the update.
            var local = FeatureToggle.GetCurrentInfo();
            string tempLicenseHardwareId = local.HardwareId;
            Uri licenseFileUri = GetOnlineLicenseUri(licenseCode);
            // The temp file takes the last URI segment as its name. For licenseCode "ABC123", this
            // is "ABC123.lic".
            string tempFileName = System.IO.Path.Combine(TempFileManager.GetTempDirectory(), licenseFileUri.Segments[^1]);

            try
            {
                // The response is streamed straight into the temp file rather than buffered in
                // memory.
                await using var input = await HttpClient.GetStreamAsync(licenseFileUri).ConfigureAwait(false);
                await using var output = File.OpenWrite(tempFileName);
                await input.CopyToAsync(output).ConfigureAwait(false);
            }
            catch (HttpRequestException ex)
            {
                Log.FailedToDownloadLicenseFile(Logger, licenseFileUri, ex);
                return ex.StatusCode == HttpStatusCode.NotFound ? (isDongleLicense ? OnlineLicenseUpdateStatus.NoDongleLicenseFound : OnlineLicenseUpdateStatus.NoLicenseFound) : OnlineLicenseUpdateStatus.DownloadError;
            }
            catch (Exception ex)
            {
                Log.FailedToDownloadLicenseFile(Logger, licenseFileUri, ex);
                return OnlineLicenseUpdateStatus.DownloadError;
            }

            OnlineLicenseUpdateStatus result;
            try
            {
                // Compare old and new license
                if (local.License is not null | isDongleLicense)
                {
                    var temp = await File.ReadAllTextAsync(tempFileName).ConfigureAwait(false);
                    var tempLicense = Portable.Licensing.License.Load(temp);
                    // NewLicenseFound has already imported the file by this point. The
                    // identical-license check below only relabels the status; it does not undo the
                    // import.
                    result = NewLicenseFound(isDongleLicense, donglePath, tempFileName);

                    // Ids are compared only on success. When there is no current license, the
                    // null-conditional yields null, so a dongle license is never reported as
                    // identical in that case.
                    if (result.IsSuccess() && tempLicense.Id == local.License?.Id)
                    {
                        // Identical license found
                        Log.MatchingLicenseFound(Logger, tempFileName, tempLicense.Id);
                        result = OnlineLicenseUpdateStatus.IdenticalLicenseFound;
                    }
                }
                else
                {
                    result = NewLicenseFound(isDongleLicense, donglePath, tempFileName);
                }

                // The dialog is shown while the temp file still exists. The file is deleted only
                // after the message call returns or throws.
                await LicenseDownloadCompleteMessage(result, licenseCode, tempLicenseHardwareId, silent, silentOnSuccess).ConfigureAwait(false);
            }
            finally
            {
                try
                {
                    // A failed delete is logged and swallowed, so it never replaces the update
                    // result or an exception already in flight.
                    File.Delete(tempFileName);
                }
                catch (Exception ex)
                {
                    Log.FailedToDeleteTempLicenseFile(Logger, tempFileName, ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Generates a message box to the user when the license download is complete.
        /// </summary>
        /// <param name="status">The OnlineLicenseUpdateStatus</param>
        /// <param name="licenseCode">The license code input in the widget.</param>
        /// <param name="hardwareId">The user's hardware ID.</param>
        /// <param name="silent">A flag to signify a silent automatic license update</param>
        /// <param name="silentOnSuccess">A flag to signify a silent message of successful license download</param>
        private async Task LicenseDownloadCompleteMessage(OnlineLicenseUpdateStatus status, string licenseCode, string hardwareId, bool silent, bool silentOnSuccess)
        {
            // Logged for every status, including those whose dialog is suppressed.
            Logger.LogInformation("[OnlineLicenseUpdateService][LicenseDownloadCompleteMessage] Final status: {status}.", status);

            switch (status)
            {
                // Failure statuses are hidden by silent. The two success statuses are controlled
                // only by silentOnSuccess, so a silent run can still show a success dialog.
                case OnlineLicenseUpdateStatus.DownloadError:
                    if (!silent)
                    {
                        await Message(StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_DownloadError_Title_Text), StringLocalizer.GetString(LocalizationKey.FileDownload_NetworkError_Message_Text), false).ConfigureAwait(false);
                    }
                    break;
                case OnlineLicenseUpdateStatus.IdenticalLicenseFound:
                    if (!silent)
                    {
                        await Message(StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_IdenticalLicenseFound_Title_Text), StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_IdenticalLicenseFound_Message_Text), true).ConfigureAwait(false);
                    }
                    break;
                case OnlineLicenseUpdateStatus.NoLicenseFound:
                    if (!silent)
                    {
                        // The placeholders are filled with the license code and the support email.
                        await Message(StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_NoLicenseFound_Title_Text), string.Format(System.Globalization.CultureInfo.CurrentCulture, StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_NoLicenseFound_Message_Text), licenseCode, Options.Value.EmailSupport), false).ConfigureAwait(false);
                    }
                    break;
                case OnlineLicenseUpdateStatus.NoDongleLicenseFound:
                    if (!silent)
                    {
                        // A null hardware ID is replaced by an empty string before formatting.
                        await Message(StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_NoDongleLicenseFound_Title_Text), StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_NoDongleLicenseFound_Message_Text, hardwareId ?? "", Options.Value.EmailSupport), false).ConfigureAwait(false);
                    }
                    break;
                case OnlineLicenseUpdateStatus.DongleSuccess:
                    if (!silentOnSuccess)
                    {
                        await Message(StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_DongleLicenseUpdated_Title_Text), StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_DongleLicenseUpdated_Message_Text), true).ConfigureAwait(false);
                    }
                    break;
                case OnlineLicenseUpdateStatus.Success:
                    if (!silentOnSuccess)
                    {
                        await Message(StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_LicenseUpdated_Title_Text), StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_LicenseUpdated_Message_Text), true).ConfigureAwait(false);
                    }
                    break;
                case OnlineLicenseUpdateStatus.LicenseExpired:
                    if (!silent)
                    {
                        await Message(StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_LicenseExpired_Title_Text), StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_LicenseExpired_Message_Text, licenseCode, Options.Value.EmailSupport), false).ConfigureAwait(false);
                    }
                    break;
                case OnlineLicenseUpdateStatus.LicenseInvalid:
                    if (!silent)
                    {
                        await Message(StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_LicenseInvalid_Title_Text), StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_LicenseInvalid_Message_Text, hardwareId ?? "", Options.Value.EmailSupport), false).ConfigureAwait(false);
                    }
                    break;
                case OnlineLicenseUpdateStatus.NoHardwareId:
                    if (!silent)
                    {
                        await Message(StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_NoHardwareId_Title_Text), StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_NoHardwareId_Message_Text, licenseCode ?? "", Options.Value.EmailSupport), false).ConfigureAwait(false);
                    }
                    break;
                case OnlineLicenseUpdateStatus.Unknown:
                    if (!silent)
                    {
                        await Message(StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_Unknown_Title_Text), StringLocalizer.GetString(LocalizationKey.LicenseUpdateService_Unknown_Message_Text, Options.Value.EmailSupport)
, false).ConfigureAwait(false);
                    }
                    break;
                default:
                    // Thrown after the download and any import have already happened.
                    // OnlineUpdate's finally block still removes the temp file.
                    throw new ArgumentException($"Unexpected OnlineLicenseUpdateStatus enum value: {status}");
            }
        }

        /// <summary>
        /// Validates the downloaded file, and either imports it or declines, returning the matching
        /// update status. The target path is donglePath for dongle updates, and otherwise the path
        /// of the currently installed license.
        /// </summary>
        private OnlineLicenseUpdateStatus NewLicenseFound(bool isDongleLicense, string donglePath, string localLicenseFile)
        {
            var result = LicenseFileService.GetLicenseResult(localLicenseFile);
            var licenseInfo = FeatureToggle.GetCurrentInfo();
            var licensePath = isDongleLicense ? donglePath : licenseInfo.LicensePath;

            // A dongle update imports and reports DongleSuccess whatever the validation result.
            // For example, an expired dongle license still returns DongleSuccess.
            if (result == LicenseResult.Success | isDongleLicense)
            {
                ImportLicenseFileAndDeleteExistingFiles(localLicenseFile, licensePath);

                return isDongleLicense ? OnlineLicenseUpdateStatus.DongleSuccess : OnlineLicenseUpdateStatus.Success;
            }
            else if (result is LicenseResult.Expired or LicenseResult.InvalidHardwareId)
            {
                ImportLicenseFileAndDeleteExistingFiles(localLicenseFile, licensePath);
            }

            OnlineLicenseUpdateStatus status;
            switch (result)
            {
                case LicenseResult.Expired:
                    status = OnlineLicenseUpdateStatus.LicenseExpired;
                    break;

                case LicenseResult.InvalidHardwareId:
                    // A hardware-ID mismatch is reported as NoHardwareId, which selects the
                    // message showing the license code.
                    status = OnlineLicenseUpdateStatus.NoHardwareId;
                    break;

                // Every other result, including ones not named here, maps to LicenseInvalid. In
                // these cases the file is not imported.
                default:
                    status = OnlineLicenseUpdateStatus.LicenseInvalid;
                    break;
            }

            return status;
        }


        private void ImportLicenseFileAndDeleteExistingFiles(string localLicenseFile, string licensePath)
        {
            // All work is delegated to FeatureToggle.ImportLicenseFile, which receives the temp
            // file and the target path.
            FeatureToggle.ImportLicenseFile(new FileInfo(localLicenseFile), licensePath);
        }


        private Uri GetOnlineLicenseUri(string licenseCode)
        {
            // A missing LicenseStorage setting throws InvalidOperationException. OnlineUpdate
            // calls this outside its try blocks, so the exception reaches the caller.
            var baseUri = Options.Value.LicenseStorage ?? throw new InvalidOperationException("License storage is not configured");
            // Resolution follows relative-URI rules, so the base path needs a trailing slash to be
            // kept. A base path of "/licenses/" gives "/licenses/ABC123.lic", but "/licenses"
            // gives "/ABC123.lic".
            return new Uri(baseUri, licenseCode + ".lic");
        }


        private async Task Message(string title, string message, bool success)
        {
            // success only chooses the log level. The dialog is shown in both cases.
            if (success)
            {
                Logger.LogInformation("Success: {message}", message);
            }
            else
            {
                Logger.LogError("Error: {message}", message);
            }

            await DialogService.ShowMessageAsync(title, message).ConfigureAwait(false);
        }
    }
}
