/*
 * Dongle contract with async initialization, key, path, inserted and activation flags, encrypted
 * info and license data; everything except the two flags may be null.
 */
using System.Threading.Tasks;
using INPUT.Licensing;

namespace INPUT.Interfaces;

public interface IDongleService
{
    Task Initialize();
    string? DongleKey { get; }
    string? DonglePath { get; }
    bool NeedsActivation { get; }
    bool DongleInserted { get; }
    string? EncryptedDongleInfo { get; }

    LicenseData? GetDongleLicense();
}
