/*
 * Answers every licensing query with a fixed value: runs are allowed, the lite flag is true, every
 * feature is disabled, text queries return empty strings and expiration is the latest possible
 * date. The only method that uses its dependencies is the unlicensed-feature message, which looks
 * up a localized title and message and shows them through the dialog service. Importing, login
 * handling and online updates do no work.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using INPUT.Authentication;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Licensing;
using INPUT.Licensing;
using INPUT.Properties;
using INPUT.Lib.Common.Licensing;

namespace INPUT.Utilities;

/// <summary>
/// Implementation for InputCourt feature from INPUT Lite
/// </summary>
internal class CourtFeatureLicensing : IFeatureToggle, IApplicationLicensingService, ILicenseUpdate
{
    private readonly IDialogService _DialogService;
    private readonly ILocalizer _StringLocalizer;

    public CourtFeatureLicensing(IDialogService dialogService, ILocalizer stringLocalizer)
    {
        // Both dependencies are checked here, so ShowUnlicensedFeatureMessage can use them without
        // null checks.
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
    }

    #region IFeatureToggle Members

    bool IFeatureToggle.AllowRun()
    {
        return true;
    }

    string IFeatureToggle.GetAttribute(LicenseAttribute licenseAttribute)
    {
        return string.Empty;
    }

    LicenseData IFeatureToggle.GetCurrentInfo()
    {
        // Callers get null rather than license data, so they must handle a missing value.
        return null;
    }

    Task<string> IApplicationLicensingService.GetLicenseCode()
    {
        return Task.FromResult(string.Empty);
    }

    string IFeatureToggle.GetLicenseDiagnosticInformation()
    {
        return string.Empty;
    }

    DateTime IFeatureToggle.GetLicenseExpiration()
    {
        // DateTime.MaxValue means any comparison with the current time treats the license as never
        // expiring.
        return DateTime.MaxValue;
    }

    void IFeatureToggle.ImportLicenseFile(FileInfo licenseFile, string existingLicensePath) { }

    bool IFeatureToggle.IsFeatureEnabled(LicenseFeature licenseFeature)
    {
        // Every feature reports as disabled, whatever value is passed.
        return false;
    }

    bool IFeatureToggle.IsLiteVersion()
    {
        return true;
    }

    async Task IFeatureToggle.ShowUnlicensedFeatureMessage(LicenseFeature feature)
    {
        var message = _StringLocalizer.GetString(LocalizationKey.FeatureToggle_Dialog_Court_Message);
        var caption = _StringLocalizer.GetString(LocalizationKey.FeatureToggle_Dialog_LiteVersion_Title);

        // Nothing follows the await, so resuming off the caller's context with
        // ConfigureAwait(false) has no effect on later code here.
        await _DialogService.ShowMessageAsync(caption, message).ConfigureAwait(false);
    }

    void IFeatureToggle.WithUniversalLogin(AuthResult authResult) { }

    Task<OnlineLicenseUpdateStatus> ILicenseUpdate.OnlineUpdate(bool silent, bool isDongleLicense, bool silentOnSuccess, string licenseCode, string donglePath)
    {
        // Completes at once with IdenticalLicenseFound and ignores every argument, so no network
        // or file work happens.
        return Task.FromResult(OnlineLicenseUpdateStatus.IdenticalLicenseFound);
    }

    #endregion IFeatureToggle Members

    #region IApplicationLicensingService Members

    public string GetLicenseCodeOrAgencyName()
    {
        return string.Empty;
    }

    Task<string> IApplicationLicensingService.GetLicenseProductName()
    {
        return Task.FromResult(string.Empty);
    }

    Task<string> IApplicationLicensingService.GetLicenseNorderioAXNumber()
    {
        return Task.FromResult(string.Empty);
    }

    #endregion IApplicationLicensingService Members
}
