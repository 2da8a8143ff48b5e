/*
 * Sets up native library loading for this assembly on Windows and macOS. At module load a resolver
 * is registered for the assembly's native imports. Each library name it is asked for is looked up
 * once, by scanning a fixed sequence of directories for the first matching file, which is then
 * loaded and its handle cached. On other platforms no resolver is registered, so the runtime's
 * default probing applies.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Norderio.Ffmpeg;

public static class Initializer
{
   // Register the DLL Import resolver.
   [ModuleInitializer]
   public static void Initialize()
   {
      var native = RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
         || RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

      if (native)
      {
         var assembly = Assembly.GetExecutingAssembly();
         NativeLibrary.SetDllImportResolver( assembly, NativeResolver);
      }
   }

   // Native libraries dictionary.
   private static ConcurrentDictionary<string, nint> NativeLibraries { get; } = new();

   private static nint NativeResolver(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
   {
      // The handle, or zero when no file matched, is cached per name, so a miss is not searched
      // again; a zero result leaves the runtime to its default probing.
      return NativeLibraries.GetOrAdd(libraryName, name =>
      {
         // Setup the file pattern.
         var filePattern = RuntimeInformation.IsOSPlatform(OSPlatform.OSX)
            ? $"lib{name}.*dylib"
            : $"{name}*.dll";

         // Enumerate all possible paths.
         var paths =
            from path in IEnumerate()
            where Directory.Exists(path)
            from dll in Directory.EnumerateFiles(path, filePattern, SearchOption.TopDirectoryOnly)
            select dll;

         // Directories are tried in the order IEnumerate yields them, and missing ones are
         // skipped. For "avutil" the pattern is "libavutil.*dylib" on macOS and "avutil*.dll"
         // elsewhere, and the first matching file wins.
         var file = paths.FirstOrDefault();

         return string.IsNullOrWhiteSpace(file)
            ? IntPtr.Zero
            : NativeLibrary.Load(file);
      });
   }

   // Enumerates all possible locations for FFMPEG.
   internal static IEnumerable<string> IEnumerate()
   {
      // On macOS, bundled folders under the base directory come first, then the colon-separated
      // entries of FFMPEG_BINARY_PATH, or of FFMPEG_PATH only when the former is unset.
      if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
      {
         // Check AssetDir
         yield return Path.Combine(AppContext.BaseDirectory, "ffmpeg", "macOS");

         // Check Lib
         yield return Path.Combine(AppContext.BaseDirectory, "ffmpeg", "macOS", "Lib");

         // Check Bin
         yield return Path.Combine(AppContext.BaseDirectory, "ffmpeg", "macOS", "Bin");

         // Check lib.
         yield return Path.Combine(AppContext.BaseDirectory, "ffmpeg", "macOS", "lib");

         // Then, check to see if they have the environment variable FFMPEG_BINARY_PATH.
         var paths1 = Environment.GetEnvironmentVariable("FFMPEG_BINARY_PATH") ?? Environment.GetEnvironmentVariable("FFMPEG_PATH");

         if (paths1 != null)
         {
            foreach (var path in paths1.Split(':', StringSplitOptions.RemoveEmptyEntries))
            {
               yield return path;
            }
         }
      }
      else
      {
         // Elsewhere, the bundled bin folders and the base directory come before every PATH entry,
         // which is split on the platform separator.
         yield return Path.Combine(AppContext.BaseDirectory, "ffmpeg", "bin");

         yield return Path.Combine(AppContext.BaseDirectory, "ffmpeg", "x64", "bin");

         // Check AssetDir
         yield return AppContext.BaseDirectory;

         var paths2 = Environment.GetEnvironmentVariable("PATH");

         if (paths2 != null)
         {
            foreach (var path in paths2.Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries))
            {
               yield return path;
            }
         }
      }
   }
}
