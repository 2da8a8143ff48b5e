/*
 * Exposes a volume serial number as a string.
 */
using INPUT.Lib.Common;

namespace INPUT.Utilities;

public interface IVolumeInformation
{
    public string SerialNumber { get; }
}
