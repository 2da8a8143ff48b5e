using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace INPUT.Utilities;

/// <summary>
/// Reads the serial number of the volume that holds the common application data folder.
/// </summary>
public class VolumeInformation : IVolumeInformation
{
    public string SerialNumber
    {
        get
        {
            var root = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData))!;
            if (!SafeNativeMethods.GetVolumeInformationW(root, null, 0, out var serialNumber, out _, out _, null, 0))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            return serialNumber.ToString("X8");
        }
    }
}
