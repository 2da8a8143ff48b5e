/*
 * Outcomes of an online license update, with separate members for dongles; Unknown is 0 and so is
 * the default value.
 */
namespace INPUT.Lib.Licensing;

public enum OnlineLicenseUpdateStatus
{
    Unknown,
    Success,
    NoLicenseFound,
    IdenticalLicenseFound,
    LicenseInvalid,
    LicenseExpired,
    DownloadError,
    DongleSuccess,
    NoDongleLicenseFound,
    NoHardwareId
}
