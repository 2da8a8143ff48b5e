/*
 * P/Invoke declarations for two Windows functions: natural-order string comparison from shlwapi
 * and volume information from kernel32.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace INPUT.Utilities
{
    [SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// StrCmpLogicalW compares runs of digits by numeric value, so "file2" sorts before
        /// "file10". It returns a negative, zero or positive Int32.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern Int32 StrCmpLogicalW(String psz1, String psz2);

        /// <summary>
        /// SetLastError lets callers read the Win32 error with Marshal.GetLastWin32Error when the
        /// call returns false. The StringBuilder buffers are nullable, for calls that need only the
        /// serial number.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetVolumeInformationW(
            String lpRootPathName, System.Text.StringBuilder? lpVolumeNameBuffer, Int32 nVolumeNameSize,
            out UInt32 lpVolumeSerialNumber, out UInt32 lpMaximumComponentLength, out UInt32 lpFileSystemFlags,
            System.Text.StringBuilder? lpFileSystemNameBuffer, Int32 nFileSystemNameSize);
    }
}
