/*
 * Contract for an online license update that returns a status; the dongle path may be null.
 */
using System.Threading.Tasks;
using INPUT.Lib.Licensing;

namespace INPUT.Interfaces;

public interface ILicenseUpdate
{
    Task<OnlineLicenseUpdateStatus> OnlineUpdate(bool silent, bool isDongleLicense, bool silentOnSuccess, string licenseCode, string? donglePath);
}
