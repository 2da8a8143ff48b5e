using System.Runtime.InteropServices;

namespace Norderio.Ffmpeg.native.avdevice;

internal static unsafe partial class C
{
    [LibraryImport("avdevice", EntryPoint = "avdevice_register_all")]
    public static partial void avdevice_register_all();
}
