/*
 * Treats a dongle as present whenever the service reports a non-empty key.
 */
using INPUT.Interfaces;

namespace INPUT.Services;

internal static class DongleServiceMixins
{
    public static bool IsDonglePresent(this IDongleService dongleService) => !string.IsNullOrEmpty(dongleService.DongleKey);
}
