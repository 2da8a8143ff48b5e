/*
 * Web service contract for the minimum version, a dongle code by USB serial number, license lookup
 * by hardware id, license details, setting the release type, and license or dongle activation;
 * nullable returns allow for no result.
 */
using System.Threading.Tasks;
using INPUT.Common.Models;

namespace INPUT.Interfaces;

public interface IInputWebService
{
    Task<string> GetMinimumRequiredVersion();

    Task<string> GetDongleCodeForUsbSerialNumber(string serialNumber);

    Task<string?> GetLicenseCodeForHardwareId(string hardwareId);

    Task<string?> GetUserFromLicense(string licenseCode);

    Task<string?> GetLicenseProductName(string licenseCode);

    Task<string?> GetLicenseNorderioAxNumber(string licenseCode);

    Task SetReleaseType(string licenseCode, string releaseType);

    Task<LicenseActivationResponse?> ActivateLicense(LicenseActivationRequest request);

    Task<bool> ActivateDongle(DongleActivationRequest request);
}
