/*
 * Validates Portable.Licensing licenses for this machine and, optionally, a USB dongle, returning
 * a LicenseData with the result, license, path, hardware id and dongle key. Both public overloads
 * fetch the hardware id and pass it to the private overload. That overload settles the dongle
 * match and then hands off to GetLicenseData, which runs its checks in a fixed order and returns
 * at the first failure.
 */
using System.IO;
using System.Linq;
using System.Text;

using CommunityToolkit.Diagnostics;

using INPUT.Authentication;
using INPUT.Common.Licensing;
using INPUT.ComponentModel;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Licensing;

using Microsoft.Extensions.Logging;

using Portable.Licensing;
using Portable.Licensing.Validation;

namespace INPUT.Licensing;

public partial class LicenseFileService : ILicenseFileService
{
    private IDeviceInformation DeviceInformation { get; }
    private ILogger<LicenseFileService> Logger { get; }
    private string PublicKey { get; }

    public LicenseFileService(IDeviceInformation deviceInformation, ILogger<LicenseFileService> logger, string? publicKey)
    {
        DeviceInformation = deviceInformation ?? throw new ArgumentNullException(nameof(deviceInformation));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        // A null key argument falls back to PublicKeyAttribute.ReadPublicKey. The stored key is
        // used for the signature check.
        PublicKey = publicKey ?? PublicKeyAttribute.ReadPublicKey();
    }

    public LicenseData ValidateLicense(string licensePath, UsbDongleInfo? dongleInfo)
    {
        // Any exception from reading, loading or validating is logged and reported as Unknown,
        // keeping the path but no license.
        try
        {
            var license = License.Load(File.ReadAllText(licensePath, Encoding.UTF8));
            var hardwareId = DeviceInformation.GetHardwareId();
            return ValidateLicense(license, licensePath, hardwareId, dongleInfo);
        }
        catch (Exception ex)
        {
            Log.ErrorValidatingLicenseFile(Logger, ex);
            return LicenseData.CreateFailure(LicenseResult.Unknown, null, licensePath, null, null);
        }
    }

    public LicenseData ValidateLicense(License license, UsbDongleInfo? dongleInfo)
    {
        var hardwareId = DeviceInformation.GetHardwareId();
        // No file is involved here, so an empty string is recorded as LicensePath.
        return ValidateLicense(license, "", hardwareId, dongleInfo);
    }

    private LicenseData ValidateLicense(License license, string licensePath, string? hardwareId, UsbDongleInfo? dongleInfo)
    {
        static string? GetDongleKey(License d) => d.AdditionalAttributes.Get(KeyDongleKey);

        // Dongle matching runs only when a dongle with a non-empty serial number is given. A
        // mismatch fails as InvalidDongle with no dongle key.
        if (dongleInfo is not null &&!string.IsNullOrEmpty(dongleInfo.SerialNumber))
        {
            if (FeatureToggleMixins.MatchesDongleId(license, dongleInfo))
            {
                // The key passed on comes from KeyDongleKey, not from the KeyDongle id used for
                // matching. If it is absent, the later checks treat the license as not bound to a
                // dongle.
                return GetLicenseData(license, licensePath, hardwareId, GetDongleKey(license));
            }
            
            return LicenseData.CreateFailure(LicenseResult.InvalidDongle ,license, licensePath, hardwareId, null);
        }
            
        
        return GetLicenseData(license, licensePath, hardwareId, dongleKey: null);
    }

    private LicenseData GetLicenseData(License license, string? licensePath, string? hardwareId, string? dongleKey)
    {
        if (PublicKey is null)
        {
            return LicenseData.CreateFailure(LicenseResult.NoPublicKey, license, licensePath, hardwareId, dongleKey);
        }
        bool usingDongle = dongleKey != null;
        var hardware = license.GetFeatureValue<string>(LicenseFeature.DeactivatedHardware);
        // A DeactivatedHardware feature equal to "True", in any case, rejects the license before
        // expiry or signature are checked.
        if (string.Equals("True", hardware, StringComparison.OrdinalIgnoreCase))
        {
            return LicenseData.CreateFailure(LicenseResult.HardwareIdDeactivated, license, licensePath, hardwareId, dongleKey);
        }
        var validationFailures = license.Validate().ExpirationDate().And().Signature(PublicKey).AssertValidLicense().ToList();
        if (validationFailures.Any())
        {
            foreach (var f in validationFailures)
            {
                Log.LicenseValidationFailure(Logger, f.GetType().Name, f.Message, f.HowToResolve);
            }
            // Every failure is logged. If any of them is an expiry, the result is Expired;
            // otherwise it is Rejected.
            return LicenseData.CreateFailure(validationFailures.OfType<LicenseExpiredValidationFailure>().Any() ? LicenseResult.Expired : LicenseResult.Rejected, license, licensePath, hardwareId, dongleKey);
        }
        // A missing hardware id fails here only when no dongle key is present.
        if (string.IsNullOrEmpty(hardwareId))
        {
            if (!usingDongle)
                return LicenseData.CreateFailure(LicenseResult.NoHardwareId, license, licensePath, null, null);
        }

        // This built-in list is checked before the license's own lists, so these ids fail even
        // when the license names them.
        if (DeactivatedHardwareIds.Contains(hardwareId))
        {
            return LicenseData.CreateFailure(LicenseResult.HardwareIdDeactivated, license, licensePath, hardwareId, dongleKey);
        }
        
        var licensedIds = license.GetFeatureValue<string>(LicenseFeature.LicensedHardwareIds) ?? "";
        var deactivatedIds = license.GetFeatureValue<string>(LicenseFeature.DeactivatedHardwareIds) ?? "";
        // The lists are comma-separated and compared without trimming. "a,b" yields "a" and "b",
        // but "a, b" yields " b", which does not match "b".
        var licensedIdList = licensedIds.Split(',');
        // A listed id or a dongle key succeeds at this point. An id that appears in both the
        // licensed and the deactivated list is therefore accepted.
        if (licensedIdList.Any(x => string.Equals(x, hardwareId, StringComparison.Ordinal)) || usingDongle)
        {
            return LicenseData.CreateSuccess(license, licensePath, hardwareId ?? "", dongleKey);
        }

        var deacIds = deactivatedIds.Split(',');
        // A blank feature splits to one empty entry, so two blank lists give NoHardwareId.
        // Otherwise a deactivated id gives HardwareIdDeactivated, and any other id gives
        // InvalidHardwareId.
        var hasAnyIds = deacIds.Any(id => !string.IsNullOrWhiteSpace(id)) || licensedIdList.Any(id => !string.IsNullOrWhiteSpace(id));
        var isListed = deacIds.Any(id => string.Equals(id, hardwareId, StringComparison.Ordinal));
        if (!hasAnyIds)
            return LicenseData.CreateFailure(LicenseResult.NoHardwareId, license, licensePath, hardwareId, dongleKey);
        if (isListed)
            return LicenseData.CreateFailure(LicenseResult.HardwareIdDeactivated, license, licensePath, hardwareId, dongleKey);

        return LicenseData.CreateFailure(LicenseResult.InvalidHardwareId, license, licensePath, hardwareId, dongleKey);
    }

    private static string[] DeactivatedHardwareIds { get; } = new[]
        {
            "98ca9797f042e80959de89a38c27b1fd0be2b8d3f153259b8cd601b0b3060abd",
            "d5815fdb7417d5b527e13ce067fdb75d8a12b49e0692f1f03d6b5b8cc461799c",
            "6f59594b9cfd03c28a10dd0cdd10114f3ceb162e21ab33ae1f2db73e4d2524ef",
            "53f31f1c01d88a7710b018bd175b5037bf8d2069ef1d01d96e914cd54919c4b2",
            "4c7579ba0a46225eb99e71ec01c8b7c107ca6ec585e1ca0367739df58d5e39c8",
            "8359465413a7a8c13d23544a608b08601424b6c83755a2c3b86d2ee269b31076",
            "a5c4693978f519dd52595607c5af304ff6a5d31633b4bcb9919be8a47cbde241",
            "6a836ce83fff3db023992761d9e10a222f646cf8e6e2d044d4f62432b7af1e61",
            "1f8047aba3ae8ad5ebdee6a7700ffff4235fa479703dc932f0318917ea364eaa",
            "4989a21ee169cde035e075689963bb79c54e7dc7060b9954e7dd31dbeb53c4b8",
        }
        ;
}
