/*
 * Loads the native HEIF decoding library and its codec libraries once per process, before any
 * decoding; a double-checked flag under a lock makes concurrent first callers load only once.
 */
using System.Runtime.InteropServices;
using INPUT.Lib.Native;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace INPUT.Lib.CalreroParser.Parsers.HEIC;

internal static class HeicLibrary
{
    private static readonly Lock _Lock = new ();
    private static bool _IsInitialized;

    public static void Initialize(ILogger? logger = null)
    {
        logger ??= NullLogger.Instance;
        if (_IsInitialized)
        {
            return;
        }

        using var _ = _Lock.EnterScope();

        if (_IsInitialized)
        {
            return;
        }

        // On Windows the four libraries are loaded from the runtimes folder matching the process
        // bitness, codecs before libheif; on other platforms nothing is loaded here.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            var currentFolder = Path.Combine(AppContext.BaseDirectory, "runtimes",
                "win-" + (Environment.Is64BitProcess ? "x64" : "x86"));
            var loaded = true;
            foreach (var dependency in new[] { "dav1d", "libde265", "libx265", "libheif" })
            {
                // The &= operator still runs LoadLibrary after a failure, so the remaining
                // libraries are still tried; a failure is only logged, and the flag is set anyway,
                // so no later call retries.
                loaded &= LibraryLoader.LoadLibrary(currentFolder, dependency);
            }

            if (!loaded)
            {
                logger.LogError("Could not load libheif or dependencies from {path}", currentFolder);
            }
        }

        _IsInitialized = true;
    }
}
