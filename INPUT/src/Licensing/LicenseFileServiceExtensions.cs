/*
 * Checks a license path; the result is true only when validation yields Success.
 */
namespace INPUT.Licensing;

public static class LicenseFileServiceExtensions
{
    public static bool ValidateLicenseFromPath(this ILicenseFileService feature, string licensePath) => feature.GetLicenseResult(licensePath) == LicenseResult.Success;
}
