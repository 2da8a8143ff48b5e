/*
 * License check outcomes; Unknown is 0 and so is the value of an unset result.
 */
namespace INPUT.Licensing;

public enum LicenseResult
{
    Unknown,
    Success,
    Expired,
    NoHardwareId,
    HardwareIdDeactivated,
    NoLicenseFile,
    InvalidHardwareId,
    NoPublicKey,
    InvalidDongle,
    LicenseDeactivated,
    Rejected,
    UniversalLogin
}
