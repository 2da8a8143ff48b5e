/*
 * Tracks which attached USB dongle supplies the application's license and re-checks licensing when
 * that dongle changes. Initialize walks the attached dongles and keeps the first one that either
 * gets a code from the web service (when it needs activation) or has a license file that
 * validates. That choice sets DongleInfo and DongleKey, which the public properties read. After
 * construction, dongle-changed messages for the chosen dongle's serial number start DriveChanged.
 * DriveChanged rescans all dongles, showing the license manager dialog and waiting five seconds
 * after each failure until a license succeeds.
 */
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Licensing;
using INPUT.Interfaces;
using INPUT.Licensing;
using INPUT.Messages;
using INPUT.ViewModels.Dialogs;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Common.Licensing;

namespace INPUT.Services;

public class DongleService : IDongleService
{
    #region Constants

    /// <summary>
    /// Seconds DriveChanged waits after showing the license dialog before it scans the dongles
    /// again.
    /// </summary>
    private const int DongleRetrySeconds = 5;

    #endregion

    #region CLR Properties, Setters & Getters

    private IUsbLicensingService UsbLicensingService { get; }
    private IInputWebService WebService { get; }
    private ILicenseFileService LicenseFileService { get; }
    private IDialogService DialogService { get; }
    /// <summary>
    /// Null until Initialize selects a dongle, so NeedsActivation, DonglePath, EncryptedDongleInfo
    /// and DongleInserted report no dongle until then.
    /// </summary>
    private UsbDongleInfo? DongleInfo { get; set; }
    private ILogger<DongleService> Logger { get; }

    public bool NeedsActivation => DongleInfo?.NeedsActivation ?? false;
    public string? DongleKey { get; private set; }
    public string? DonglePath => DongleInfo?.Path;
    public string EncryptedDongleInfo => DongleInfo?.EncryptedId ?? string.Empty;
    public bool DongleInserted => DongleInfo is not null;

    #endregion

    #region Constructor

    public DongleService(IUsbLicensingService usbLicensingService,
                         IInputWebService webService,
                         ILicenseFileService licenseFileService,
                         IDialogService dialogService,
                         IMessenger messenger,
                         ILogger<DongleService> logger)
    {
        Guard.IsNotNull(messenger);

        UsbLicensingService = usbLicensingService ?? throw new ArgumentNullException(nameof(usbLicensingService));
        WebService = webService ?? throw new ArgumentNullException(nameof(webService));
        LicenseFileService = licenseFileService ?? throw new ArgumentNullException(nameof(licenseFileService));
        DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));

        // The messenger is only used here to register this instance and is not kept in a field.
        messenger.Register<DongleService, DongleChangedMessage>(this, DongleChangedHandler);
    }

    #endregion

    #region Messages Handlers

    /// <summary>
    /// Static handler that gets the recipient as its first argument, so the lambda captures
    /// nothing; as async void, the messenger does not wait for the license check to finish.
    /// </summary>
    private static async void DongleChangedHandler(DongleService x, DongleChangedMessage m)
    {
        await x.OnDongleChanged(m);
    }

    #endregion

    #region Event Handlers

    private async Task OnDongleChanged(DongleChangedMessage dongleChangedMessage)
    {
        // Only react when the change concerns the dongle currently in use.
        if (DongleInfo?.SerialNumber != dongleChangedMessage.DeviceSerialNumber)
        {
            return;
        }

        await DriveChanged().ConfigureAwait(false);
    }

    #endregion

    #region Initialize

    public async Task Initialize()
    {
        foreach (UsbDongleInfo dongle in UsbLicensingService.GetUsbDongles())
        {
            string? temp = null;
            bool hasDongleCode = false;

            // Dongles that do not need activation skip the web query and go straight to their
            // license files.
            if (dongle.NeedsActivation)
            {
                temp = await QueryDongleCode(dongle).ConfigureAwait(false);

                // Validate the dongle code.
                hasDongleCode = temp?.Length > 0;
            }

            // A null or empty code leaves hasDongleCode false, so an activation-needing dongle can
            // still be accepted through a valid license file.
            if (hasDongleCode)
            {
                DongleKey = temp;
                DongleInfo = dongle;

                break;
            }
            else
            {
                // No dongle code available, check if we have a valid license file.
                LicenseData? license = ReadDongleLicense(dongle);

                if (license is not null)
                {
                    DongleKey = license.DongleKey;
                    DongleInfo = dongle;

                    break;
                }
            }
        }
    }

    private LicenseData? ReadDongleLicense(UsbDongleInfo dongleInfo)
    {
        // Returns the first file whose validation reports Success; files that fail are passed
        // over, files that throw are logged and skipped, and null means none validated.
        foreach (FileInfo dongleLicenseFile in dongleInfo.Licenses)
        {
            try
            {
                LicenseData license = LicenseFileService.ValidateLicense(dongleLicenseFile.FullName, dongleInfo);

                if (license.Success)
                {
                    return license;
                }
            }
            catch (Exception e)
            {
                INPUT.Licensing.Log.SkipUsbDevice(Logger, e, dongleInfo.Id);
            }
        }

        return null;
    }

    public LicenseData? GetDongleLicense()
    {
        // Scans every currently attached dongle rather than only DongleInfo; OfType drops the
        // nulls from dongles with no valid file.
        return UsbLicensingService
                    .GetUsbDongles()
                    .Select(ReadDongleLicense)
                    .OfType<LicenseData>()
                    .FirstOrDefault(x => x.Success);
    }

    #endregion

    #region WebService

    /// <summary>
    /// Both an empty answer and an exception are logged and end as null, so the caller cannot tell
    /// them apart.
    /// </summary>
    private async Task<string?> QueryDongleCode(UsbDongleInfo dongleInfo)
    {
        try
        {
            string? key = await WebService.GetDongleCodeForUsbSerialNumber(dongleInfo.SerialNumber).ConfigureAwait(false);

            if (!string.IsNullOrEmpty(key))
            {
                return key;
            }
            else
            {
                Log.NoLicenseKeyReturnedFromWebService(Logger, dongleInfo.SerialNumber);
            }
        }
        catch (Exception e)
        {
            Log.ErrorGettingDongleLicenseKeyFromWebService(Logger, e);
        }

        return null;
    }

    #endregion

    #region Drive Changed Methods

    /// <summary>
    /// Set for the whole retry loop and cleared in finally, so extra change messages arriving
    /// during a scan return at once instead of starting a second loop.
    /// </summary>
    private bool _IsChangingDrive;

    private async Task DriveChanged()
    {
        //make sure only one DriveChanged is executed at a time. In testing, some computers
        //will fire multiple messages on plugging in a dongle
        if (_IsChangingDrive)
        {
            return;
        }

        _IsChangingDrive = true;

        try
        {
            // Whenever the user changes the drive possibly containing a dongle, keep trying
            // until a valid license is found, giving Windows time to recognize the dongle.
            while (true)
            {
                LicenseData? license;

                try
                {
                    license = GetDongleLicense();

                    if (license is null)
                    {
                        // Turning a missing license and a thrown exception into failure results
                        // lets the single Success check below decide whether to retry.
                        license = LicenseData.CreateFailure(LicenseResult.NoLicenseFile, null, null, null, null);
                    }
                }
                catch (Exception e)
                {
                    INPUT.Licensing.Log.ErrorGettingDongleLicenseWhenDriveChanged(Logger, e);
                    license = LicenseData.CreateFailure(LicenseResult.Unknown, null, null, null, null);
                }

                if (license.Success)
                {
                    break;
                }
                else
                {
                    // Each failed pass waits for the dialog to finish, then sleeps; the loop has
                    // no exit other than a successful license.
                    await DialogService.ShowDialog<LicenseManagerViewModel>().ConfigureAwait(false);
                    await Task.Delay(TimeSpan.FromSeconds(DongleRetrySeconds)).ConfigureAwait(false);
                }
            }
        }
        finally
        {
            _IsChangingDrive = false;
        }
    }

    #endregion
}
