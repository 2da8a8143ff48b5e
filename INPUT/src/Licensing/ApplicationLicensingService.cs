/*
 * Resolves the licence code, database number and product name for the running application from
 * feature-toggle data, falling back to a dongle service and a web service. GetLicenseCode tries
 * the feature-toggle dongle key, then the dongle service, then the license's DongleKey attribute,
 * then a web lookup by hardware ID. Once it has a code, it records the code and the user in
 * telemetry and reports the release type. The other two lookups prefer a license attribute and
 * otherwise query the web service by dongle key. Web-service exceptions are logged and swallowed,
 * so callers get null or whatever was resolved before the failure.
 */
#nullable enable
using INPUT.Common.Telemetry;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Licensing;
using INPUT.Properties;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;

namespace INPUT.Licensing
{
    public class ApplicationLicensingService : IApplicationLicensingService
    {
        /// <summary>
        /// Sentinel a license attribute can hold to mark a value as deliberately absent; the
        /// lookups return null for it instead of calling the web service.
        /// </summary>
        private const string NoValue = "<none>";

        private readonly IFeatureToggle _FeatureToggle;
        private readonly Common.Telemetry.ITelemetry _Telemetry;
        private readonly IInputWebService _WebService;
        private readonly IDongleService _DongleService;
        private readonly IOptions<ReleaseChannelOptions> _Options;
        private readonly ILogger<ApplicationLicensingService> _Logger;

        public ApplicationLicensingService(IFeatureToggle featureToggle, Common.Telemetry.ITelemetry telemetry, IInputWebService webService, IDongleService dongleService, IOptions<ReleaseChannelOptions> options, ILogger<ApplicationLicensingService> logger)
        {
            _FeatureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
            _Telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));
            _WebService = webService ?? throw new ArgumentNullException(nameof(webService));
            _DongleService = dongleService ?? throw new ArgumentNullException(nameof(dongleService));
            _Options = options ?? throw new ArgumentNullException(nameof(options));
            _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task<string?> GetLicenseCode()
        {
            string? licenseCode;
            var data = _FeatureToggle.GetCurrentInfo();

            // The feature-toggle key wins whenever it is non-empty; for example, data.DongleKey ""
            // with a service key "ABC" gives "ABC".
            licenseCode = !string.IsNullOrEmpty(data.DongleKey) ? data.DongleKey : _DongleService.DongleKey;
            if (string.IsNullOrEmpty(licenseCode))
            {
                licenseCode = data.License?.GetAttribute(LicenseAttribute.DongleKey);
                Log.UsingLicenseKeyFromCurrentData(_Logger, licenseCode);
            }

            try
            {
                if (string.IsNullOrEmpty(licenseCode))
                {
                    var hardwareId = data.HardwareId;
                    if (!string.IsNullOrEmpty(hardwareId))
                    {
                        Log.LookupLicenseCodeFromHardwareId(_Logger, hardwareId);
                        // The hardware-ID lookup runs only when all three local sources gave null
                        // or empty.
                        licenseCode = await _WebService.GetLicenseCodeForHardwareId(hardwareId).ConfigureAwait(false);
                    }
                    else
                    {
                        Log.NoHardwareIdOrLicenseCode(_Logger);
                    }
                }

                if (!string.IsNullOrEmpty(licenseCode))
                {
                    // The code reaches telemetry before the user lookup, so if GetUserFromLicense
                    // throws, the code is still recorded and returned, but the user ID and release
                    // type are not set.
                    _Telemetry.SetLicenseCode(licenseCode);
                    var user = await _WebService.GetUserFromLicense(licenseCode).ConfigureAwait(false);
                    Log.RetrievedUserFromLicenseCode(_Logger, user, licenseCode);
                    _Telemetry.SetUserId(user);
                    await SetReleaseTypeAsync(licenseCode).ConfigureAwait(false);
                }
                else
                {
                    Log.FailedToRetrieveLicenseCode(_Logger);
                }
            }
            catch (Exception ex)
            {
                // The method returns whatever licenseCode held when the exception occurred, which
                // may be a non-empty code.
                Log.ErrorGettingLicenseCode(_Logger, ex);
            }

            return licenseCode;
        }

        public async Task<string?> GetLicenseNorderioAXNumber()
        {
            string? licenseCode = null;

            var data = _FeatureToggle.GetCurrentInfo();
            var databaseNumber = data.License?.GetAttribute(LicenseAttribute.NorderioDatabaseIdentifier);
            if (!string.IsNullOrWhiteSpace(databaseNumber))
            {
                // Any non-blank attribute skips the web call, and the sentinel maps to null.
                return databaseNumber != NoValue ? databaseNumber : null;
            }

            var dongleKey = data?.License?.GetAttribute(LicenseAttribute.DongleKey) ?? data?.DongleKey;
            try
            {
                // data.DongleKey takes precedence whenever it is non-null, even if empty, so
                // dongleKey only applies when it is null; an empty string is sent if both are
                // null.
                licenseCode = await _WebService.GetLicenseNorderioAxNumber(data!.DongleKey ?? dongleKey ?? "").ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Error getting license");
            }

            return licenseCode;
        }

        public async Task<string?> GetLicenseProductName()
        {
            string? licenseName = null;

            // Get the license from the current product feature
            var dataFromFeatureToggle = _FeatureToggle.GetCurrentInfo();

            // Try to get the product name from the license (current product) first
            var dataLicenseProductName = dataFromFeatureToggle.License?.GetAttribute(LicenseAttribute.FriendlyName);
            if (!string.IsNullOrWhiteSpace(dataLicenseProductName))
            {
                return dataLicenseProductName != NoValue ? dataLicenseProductName : null;
            }

            // Try to get the license the dongle key
            var dongleKey = dataFromFeatureToggle?.License?.GetAttribute(LicenseAttribute.DongleKey) ?? dataFromFeatureToggle?.DongleKey;

            // call web service to get product name
            try
            {
                // Same precedence as the database-number lookup: a non-null data.DongleKey is sent
                // ahead of the license attribute, and an empty string is sent if both are null.
                licenseName = await _WebService.GetLicenseProductName(dataFromFeatureToggle!.DongleKey ?? dongleKey ?? "").ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Error getting license product name");
            }

            // Only non-blank names reach telemetry; a null from a failed call is still returned to
            // the caller.
            if (!string.IsNullOrWhiteSpace(licenseName))
            {
                _Telemetry.SetLicenseProductName(licenseName);
            }

            return licenseName;
        }

        private async Task SetReleaseTypeAsync(string licenseCode)
        {
            // Trim removes every leading and trailing parenthesis, so "(Beta)" is sent as "Beta",
            // while telemetry below receives the untrimmed value.
            var releaseType = _Options.Value.ReleaseType?.Trim('(', ')');
            await _WebService.SetReleaseType(licenseCode, releaseType);
            _Telemetry.SetProperty(TelemetryProperty.ReleaseType, _Options.Value.ReleaseType);
        }
    }
}
