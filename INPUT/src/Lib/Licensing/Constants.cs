/*
 * Internal USB vendor id and product id constants for licensing.
 */
namespace INPUT.Lib.Licensing;

internal static class Constants
{
    public const int UsbVendorId = 0x13FE;
    public const int UsbProductId = 0x4100;
}
