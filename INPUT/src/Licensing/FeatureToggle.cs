/*
 * Decides which product features may run, drawing on one of two sources: a universal login result
 * set through WithUniversalLogin, or a local license taken from a dongle or from .dat files in the
 * common app-data folder. When a login result is present it takes priority, and features are
 * mapped to its scopes and flags. Otherwise GetValidLicense loads the local license once, caches
 * it in _LoadedLicense and returns it until ImportLicenseFile clears the cache. The login result
 * and the cache are guarded by _SyncLock. Both login changes and imports send
 * LicenseUpdatedMessage so listeners can re-query.
 */
using System.IO;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.Common.Licensing;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Licensing;
using INPUT.Lib.Services;
using INPUT.Localization;
using INPUT.Properties;
using Microsoft.Extensions.Logging;

namespace INPUT.Licensing;

public class FeatureToggle : IFeatureToggle
{
    /// <summary>
    /// Cached local license result. Null means not loaded yet; ImportLicenseFile resets it to null
    /// so the next query reloads.
    /// </summary>
    private LicenseData _LoadedLicense;
    private readonly ILogger<FeatureToggle> _Logger;
    private readonly IDialogService _DialogService;
    private readonly ILocalizer _StringLocalizer;
    private readonly IDeviceInformation _DeviceInformation;
    private readonly ILicenseFileService _LicenseFileService;
    private readonly IDongleService _DongleService;
    private readonly IMessenger _Messenger;
    /// <summary>
    /// Guards UniversalAuthResult and the cache. IsFeatureEnabled holds it while calling
    /// GetValidLicense, which enters it again on the same thread.
    /// </summary>
    private readonly Lock _SyncLock = new();

    /// <summary>
    /// Null while no universal login is set; any non-null value, even a failed one, makes every
    /// query use the login instead of the local license.
    /// </summary>
    private AuthResult UniversalAuthResult { get; set; }

    /// <summary>
    /// Every dependency is required; a null argument throws ArgumentNullException before any field
    /// is used.
    /// </summary>
    public FeatureToggle(IDialogService dialogService, ILocalizer stringLocalizer, IDeviceInformation deviceInformation,
        ILicenseFileService licenseFileService, IDongleService dongleService, IMessenger messenger,
        ILogger<FeatureToggle> logger)
    {
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _DeviceInformation = deviceInformation ?? throw new ArgumentNullException(nameof(deviceInformation));
        _LicenseFileService = licenseFileService ?? throw new ArgumentNullException(nameof(licenseFileService));
        _DongleService = dongleService ?? throw new ArgumentNullException(nameof(dongleService));
        _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public async Task ShowUnlicensedFeatureMessage(LicenseFeature feature)
    {
        var title = _StringLocalizer.GetString(LocalizationKey.FeatureToggle_Dialog_LiteVersion_Title);
        // Only the message text depends on login mode; the title is shared and the feature
        // argument does not affect the text.
        var message = _StringLocalizer.GetString(UniversalAuthResult is not null
            ? LocalizationKey.FeatureToggle_Dialog_LiteVersion_Universal_Message
            : LocalizationKey.FeatureToggle_Dialog_LiteVersion_Message);

        await _DialogService.ShowMessageAsync(title, message).ConfigureAwait(false);
    }


    public bool AllowRun()
    {
        using (_SyncLock.EnterScope())
        {
            // With a login present, running needs at least one investigate feature flag; the local
            // license is not consulted.
            if (UniversalAuthResult is not null)
            {
                return UniversalAuthResult.HasAnyInvestigateFeatureFlag();
            }
        }
        // The lock is released first; GetValidLicense takes it again itself.
        var license = GetValidLicense();
        return license.Success;
    }

    public void ImportLicenseFile(FileInfo licenseFile, string existingLicensePath = null)
    {
        ArgumentNullException.ThrowIfNull(licenseFile, nameof(licenseFile));

        var imported = false;

        try
        {
            string directoryName;

            // A non-empty existingLicensePath may name a directory or a file; for a file, its
            // containing directory becomes the target.
            if (!string.IsNullOrEmpty(existingLicensePath))
            {
                if (System.IO.Directory.Exists(existingLicensePath))
                {
                    directoryName = existingLicensePath;
                }
                else
                {
                    var info = new System.IO.FileInfo(existingLicensePath);
                    directoryName = info.DirectoryName;
                }

                // DirectoryName is null for a root path. In that case nothing is copied and
                // imported stays false, but the cache is still cleared and the message still sent.
                if (directoryName is not null)
                {
                    this.DeleteExistingLicenses(directoryName);

                    // Overwrite is true, so a file with the same name in the target is replaced
                    // instead of throwing.
                    licenseFile.CopyTo(Path.Combine(directoryName, licenseFile.Name), true);

                    imported = true;
                }
            }
            else
            {
                this.DeleteExistingLicenses(PathManager.InputCommonAppDataPath);

                licenseFile.CopyTo(Path.Combine(PathManager.InputCommonAppDataPath, licenseFile.Name), true);

                imported = true;
            }

            // Reached only when no exception occurred; a failed copy leaves the previously cached
            // license in place.
            _LoadedLicense = null;
        }
        catch (Exception e)
        {
            imported = false;
            Log.ErrorImportingLicenseFile(_Logger, e, licenseFile.FullName);
        }

        if (imported)
        {
            Log.ImportedLicenseFile(_Logger, licenseFile.FullName);
        }

        // Sent on success and failure alike, so listeners re-query in both cases.
        _Messenger.Send(new LicenseUpdatedMessage());
    }

    public string GetAttribute(LicenseAttribute licenseAttribute)
    {
        var result = GetValidLicense();
        // An expired license still yields its attributes; any other failure returns null. For
        // example, Result Expired with a License gives the attribute, while NoLicenseFile gives
        // null.
        if (!result.Success && result.Result != LicenseResult.Expired)
        {
            return null;
        }
        var license = result.License;
        return license?.GetAttribute(licenseAttribute);
    }


    public DateTime GetLicenseExpiration()
    {
        // Read once into a local so both branches see the same value, since the property is read
        // without taking the lock.
        var universalAuthResult = UniversalAuthResult;
        if (universalAuthResult is null)
        {
            var licenseResult = GetValidLicense();
            // A failed local result can still carry a License, for example an expired one, and its
            // Expiration is returned then.
            if (licenseResult.License is not null)
            {
                return licenseResult.License.Expiration;
            }
        }
        else
        {
            // For a universal login the expiration always moves: a call today returns today plus
            // 30 days.
            var blackMountainBirthDay = DateTime.Today;
            return blackMountainBirthDay.AddDays(30);
        }

        // Fallback when no License object exists at all.
        var expiration = new DateTime(2017, 4, 1);

        return expiration;
    }

    LicenseData IFeatureToggle.GetCurrentInfo()
    {
        return GetValidLicense();
    }

    public bool IsFeatureEnabled(LicenseFeature licenseFeature)
    {
        using var _ = _SyncLock.EnterScope();

        // Under a login several features share one scope. Crop and Resize both need
        // FiltersCropResize, while the pro features all need the NorderioInvestigatePro flag.
        var universalAuthResult = UniversalAuthResult;
        if (universalAuthResult is not null)
        {
            // Features not listed here throw only on the login path; the local path below asks the
            // license for any feature.
            return licenseFeature switch
            {
                LicenseFeature.Crop => universalAuthResult.HasScope(UserScopes.FiltersCropResize),
                LicenseFeature.Resize => universalAuthResult.HasScope(UserScopes.FiltersCropResize),
                LicenseFeature.Blur => universalAuthResult.HasScope(UserScopes.FiltersBlurPadRotate),
                LicenseFeature.Pad => universalAuthResult.HasScope(UserScopes.FiltersBlurPadRotate),
                LicenseFeature.Rotate => universalAuthResult.HasScope(UserScopes.FiltersBlurPadRotate),
                LicenseFeature.Deinterlace => universalAuthResult.HasScope(UserScopes.FiltersLevelsDeinterlace),
                LicenseFeature.Levels => universalAuthResult.HasScope(UserScopes.FiltersLevelsDeinterlace),
                LicenseFeature.OutputOptions => universalAuthResult.HasScope(UserScopes.FiltersOutputOptions),
                LicenseFeature.Fps => universalAuthResult.HasScope(UserScopes.AdvancedStitchMultiCam),
                LicenseFeature.Stitch => universalAuthResult.HasScope(UserScopes.AdvancedStitchMultiCam),
                LicenseFeature.Merge => universalAuthResult.HasScope(UserScopes.AdvancedMergeDecimateStabilize),
                LicenseFeature.Decimate => universalAuthResult.HasScope(UserScopes.AdvancedMergeDecimateStabilize),
                LicenseFeature.Stabilize => universalAuthResult.HasScope(UserScopes.AdvancedMergeDecimateStabilize),
                LicenseFeature.TextOverlay => universalAuthResult.HasScope(UserScopes.AdvancedOnScreenText),
                LicenseFeature.NarrativeReport => universalAuthResult.HasScope(UserScopes.NarrativeReport),
                LicenseFeature.StandOnMarks => universalAuthResult.HasScope(UserScopes.VfrLightboard),
                LicenseFeature.CameraMatchOverlay => universalAuthResult.HasScope(UserScopes.CameraMatchOverlay),
                LicenseFeature.DuplicateDetection => universalAuthResult.HasScope(UserScopes.ToolsDuplicateDetectMacroblock),
                LicenseFeature.MacroblockDetection => universalAuthResult.HasScope(UserScopes.ToolsDuplicateDetectMacroblock),
                LicenseFeature.HistoryDelete => universalAuthResult.HasScope(UserScopes.HistoryDelete),
                LicenseFeature.FrameAnalysis => universalAuthResult.HasScope(UserScopes.FrameAnalysis),
                LicenseFeature.FrameAnalysisViewOnly => universalAuthResult.HasScope(UserScopes.FrameAnalysis),
                LicenseFeature.Reconstructions => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                LicenseFeature.ExportReconstruction => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                LicenseFeature.ExportTimeAnalysis => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                LicenseFeature.Timeline => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                LicenseFeature.Detections => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                LicenseFeature.Photogrammetry => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                LicenseFeature.ExportPhotogrammetry => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                LicenseFeature.EvidencePublish => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                LicenseFeature.EvidencePublishLocationData => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                LicenseFeature.EvidencePublishThumbnails => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                LicenseFeature.EvidencePublishAsInputProject => universalAuthResult.HasFlag(FeatureFlags.NorderioInvestigatePro),
                _ => throw new InvalidOperationException($"Unexpected license feature encountered: {licenseFeature}."),
            };
        }

        var licenseData = GetValidLicense();
        // An expired license counts as failed here, so all its features are off, unlike
        // GetAttribute, which still reads expired attributes.
        return licenseData.Success ? licenseData.License.GetFeatureValue<bool>(licenseFeature) : false;
    }

    private LicenseData GetValidLicense()
    {
        using var _ = _SyncLock.EnterScope();
        // A login bypasses the cache without touching it, so clearing the login later brings back
        // the cached local result.
        if (UniversalAuthResult is not null)
        {
            return LicenseData.CreateUniversalAuthSuccess(_DeviceInformation.GetHardwareId());
        }

        if (_LoadedLicense is not null) 
        {
            // An InvalidDongle result is never reused: each call reloads until a different result
            // is cached.
            if (_LoadedLicense.Result is LicenseResult.InvalidDongle)
            {
                return _LoadedLicense = LoadLicenseFromFileSystem();
            }
            return _LoadedLicense;
        }

        return _LoadedLicense = LoadLicenseFromFileSystem();
    }

    /// <summary>
    /// Returns true when none of these features is enabled.
    /// </summary>
    public bool IsLiteVersion()
    {
        // Each check goes through IsFeatureEnabled, so under a login this uses scopes and flags,
        // and with a local license it uses the license's feature values.
        return !(IsFeatureEnabled(LicenseFeature.Fps) ||
               IsFeatureEnabled(LicenseFeature.Stitch) ||
               IsFeatureEnabled(LicenseFeature.Merge) ||
               IsFeatureEnabled(LicenseFeature.Decimate) ||
               IsFeatureEnabled(LicenseFeature.Stabilize) ||
               IsFeatureEnabled(LicenseFeature.StandOnMarks) ||
               IsFeatureEnabled(LicenseFeature.HistoryDelete) ||
               IsFeatureEnabled(LicenseFeature.MacroblockDetection) ||
               IsFeatureEnabled(LicenseFeature.Deinterlace) ||
               IsFeatureEnabled(LicenseFeature.OutputOptions) ||
               IsFeatureEnabled(LicenseFeature.FrameAnalysis) ||
               IsFeatureEnabled(LicenseFeature.Reconstructions) ||
               IsFeatureEnabled(LicenseFeature.Detections));
    }

    public string GetLicenseCodeOrAgencyName()
    {
        var universalAuthResult = UniversalAuthResult;
        // Falls back from agency name to license code to empty string, so the result is never
        // null; the license code itself is null unless the license is valid or expired.
        var identifier = universalAuthResult?.AgencyName;
        
        identifier ??= GetAttribute(LicenseAttribute.LicenseCode);
        identifier ??= string.Empty;
        return identifier;
    }


    public void WithUniversalLogin(AuthResult authResult)
    {
        // Only the assignment is locked; the message is sent after release. Passing null returns
        // the class to local-license mode.
        using (_SyncLock.EnterScope())
        {
            UniversalAuthResult = authResult;
        }

        _Messenger.Send(new LicenseUpdatedMessage());
    }

    public string GetLicenseDiagnosticInformation()
    {
        var universalAuthResult = UniversalAuthResult;
        
        // Picks one of five texts: login success with flags, login failure with its error, local
        // success with result and type, local failure with result, or no license loaded yet. It
        // does not load a license; it only reads the cache.
        var message = universalAuthResult is not null ? 
            universalAuthResult.IsSuccess ? _StringLocalizer.GetString(LocalizationKey.FeatureToggle_UniversalFeatures_Text, universalAuthResult.FeatureFlags) : _StringLocalizer.GetString(LocalizationKey.FeatureToggle_Universal_Text, universalAuthResult.Error) :
            _LoadedLicense is not null ? 
                _LoadedLicense.Success ?
                    _StringLocalizer.GetString(LocalizationKey.FeatureToggle_LocalFeatures_Text,
                        _LoadedLicense.Result, _LoadedLicense.IsDongleLicense,
                        (IsLiteVersion() ? FeatureFlags.NorderioInvestigate : FeatureFlags.NorderioInvestigatePro) + ", " + _LoadedLicense.License.Type) :
                    _StringLocalizer.GetString(LocalizationKey.FeatureToggle_Local_Text, _LoadedLicense.Result, _LoadedLicense.IsDongleLicense) : 
                _StringLocalizer.GetString(LocalizationKey.FeatureToggle_LocalNoLicenseFound_Text);
        return message;
    }

    private LicenseData LoadLicenseFromFileSystem() 
    { 
        try
        {
            LicenseData licenseData = null;

            var dongleLicense = _DongleService.GetDongleLicense();

            // A dongle license is used only when it succeeded; a failed dongle result is
            // discarded, not returned.
            if (dongleLicense is not null)
            {
                if(dongleLicense.Success) licenseData = dongleLicense;
            }
            
            // Falls through to the .dat files whenever the dongle gave nothing usable.
            if (licenseData is null || licenseData.Success == false)
            {
                licenseData = FindValidLicenseFile();
            }
            
            // Null here means no .dat files were found, which is reported as NoLicenseFile.
            return licenseData ?? LicenseData.CreateFailure(LicenseResult.NoLicenseFile, null, null,
                _DeviceInformation.GetHardwareId(), null);
        }
        catch (Exception e)
        {
            Log.ErrorLoadingLicenseFile(_Logger, e);
            // Any exception from the dongle or file checks becomes an Unknown failure instead of
            // propagating, so callers always get a LicenseData.
            return LicenseData.CreateFailure(LicenseResult.Unknown, null, null, _DeviceInformation.GetHardwareId(), null);
        }
    }

    private LicenseData FindValidLicenseFile()
    {
        LicenseData licenseData = null;
        // Stops at the first file that validates. If none do, the last file's failure is returned,
        // so with files a.dat and b.dat both invalid, b.dat's result wins in enumeration order.
        foreach (var dat in GetFiles())
        {
            licenseData = _LicenseFileService.ValidateLicense(dat, null);
            if (licenseData.Success) break;
        }
        
        return licenseData;
    }

    internal static IEnumerable<string> GetFiles()
    {
        // Only top-level *.dat files in the common app-data folder are searched; the import target
        // for an explicit existingLicensePath is not scanned here unless it is that same folder.
        return Directory.EnumerateFiles(PathManager.InputCommonAppDataPath, @"*.dat", SearchOption.TopDirectoryOnly);
    }
}
