/*
 * Wraps the Windows Shlwapi StrFormatByteSize call, which turns a byte count into a short readable
 * size string.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace INPUT.Lib.Models;

public static class NativeMethods
{
    [DllImport(@"Shlwapi.dll", CharSet = CharSet.Auto)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
    public static extern long StrFormatByteSize(
        long fileSize,
        [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer,
        int bufferSize);

    public static string StrFormatByteSize(long fileSize)
    {
        // Passes the builder's capacity of 11 as the buffer size, which bounds how much the native
        // call may write. The call's return value is not used.
        var sb = new StringBuilder(11);
        StrFormatByteSize(fileSize, sb, sb.Capacity);
        return sb.ToString();
    }
}
