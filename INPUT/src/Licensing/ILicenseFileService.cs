using INPUT.Common.Licensing;

using Portable.Licensing;

namespace INPUT.Licensing;

public interface ILicenseFileService
{
    /// <summary>
    /// validate the license from the license path
    /// </summary>
    /// <param name="dongleInfo">If this is provided then the license has to match the dongle.</param>
    LicenseData ValidateLicense(string licensePath, UsbDongleInfo? dongleInfo);

    /// <summary>
    /// validate the given license
    /// </summary>
    LicenseData ValidateLicense(License license, UsbDongleInfo? dongleInfo);
    /// <summary>
    /// Validates with no dongle, so only the machine binding is checked.
    /// </summary>
    public LicenseResult GetLicenseResult(string licensePath) => ValidateLicense(licensePath, null).Result;
}
