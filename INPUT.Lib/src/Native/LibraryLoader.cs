/*
 * Loads a native library from a directory by building the platform's file name and passing it to
 * the OS loader. Windows gets name.dll through LoadLibrary, Linux gets libname.so and macOS gets
 * libname.dylib through dlopen, and any other OS throws.
 */
using System;
using System.IO;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security;

namespace INPUT.Lib.Native;

class LibraryLoader
{
    public static bool LoadLibrary(string path, string name)
    {
        // A zero handle means the loader failed. The handle itself is not kept, so the caller
        // learns only whether loading succeeded.
        return Load(path, name) != IntPtr.Zero;
    }

    private static IntPtr Load(string path, string name)
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            path = Path.Combine(path, name + ".dll");
            return WindowsNativeMethods.LoadLibrary(path);
        }

        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            path = Path.Combine(path, "lib" + name + ".so");
            // RtldNow makes dlopen resolve every symbol at load time, so missing dependencies fail
            // here and not at the first call.
            return LinuxNativeMethods.dlopen(path, LinuxNativeMethods.RtldNow);
        }

        if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
        {
            path = Path.Combine(path, "lib" + name + ".dylib");
            return MacNativeMethods.dlopen(path, MacNativeMethods.RtldNow);
        }
        // Unsupported platforms throw instead of returning false.
        throw new PlatformNotSupportedException();
    }

    private static class LinuxNativeMethods
    {
        public const int RtldNow = 0x002;

        private const string Libdl = "libdl.so.2";

        [DllImport(Libdl, CharSet = CharSet.Ansi)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
        public static extern IntPtr dlopen(string fileName, int flag);
    }

    private static class MacNativeMethods
    {
        public const int RtldNow = 0x002;

        private const string Libdl = "libdl";

        [DllImport(Libdl, CharSet = CharSet.Ansi)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
        public static extern IntPtr dlopen(string fileName, int flag);
    }

    private static class WindowsNativeMethods
    {
        private const string Kernel32 = "kernel32";

        /// <summary>
        /// SetLastError keeps the Win32 error code after a failed load, so
        /// Marshal.GetLastWin32Error can read it.
        /// </summary>
        [DllImport(Kernel32, CharSet = CharSet.Unicode, SetLastError = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
        public static extern IntPtr LoadLibrary(string dllToLoad);
    }
}
