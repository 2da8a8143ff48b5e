/*
 * Chooses the tool locator for the current OS once, when the class is first used: Windows gets
 * WindowsTools, and Linux and macOS share UnixTools.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace INPUT.Lib.Settings
{
    public static class ExternalTools
    {
        [SupportedOSPlatform("Windows")]
        [SupportedOSPlatform("Linux")]
        [SupportedOSPlatform("OSX")]
        public static IExternalTools Default { get; } = new Func<IExternalTools>(() =>
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return new WindowsTools();
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux) || RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                return new UnixTools();
            }

            // Any other OS throws inside the static initializer, so the first access to Default
            // fails with a TypeInitializationException.
            throw new NotSupportedException();
        })();
    }
}
