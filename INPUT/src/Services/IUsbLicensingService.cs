/*
 * Contract returning USB dongle information as a read-only list.
 */
using System.Collections.Generic;
using INPUT.Common.Licensing;

namespace INPUT.Services;

public interface IUsbLicensingService
{
    IReadOnlyList<UsbDongleInfo> GetUsbDongles();
}
