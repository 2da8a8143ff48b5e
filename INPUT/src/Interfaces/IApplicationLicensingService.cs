/*
 * Contract that reads the license code, product name and AX number, each of which may be null.
 */
using System.Threading.Tasks;

namespace INPUT.Interfaces;

public interface IApplicationLicensingService
{
    Task<string?> GetLicenseCode();
    Task<string?> GetLicenseProductName();
    Task<string?> GetLicenseNorderioAXNumber();
}
