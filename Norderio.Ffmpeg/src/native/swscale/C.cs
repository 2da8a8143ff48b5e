using System.Runtime.InteropServices;
using Norderio.Ffmpeg.native.avutil;

namespace Norderio.Ffmpeg.native.swscale;

internal static unsafe partial class C
{
    [LibraryImport("swscale", EntryPoint = "sws_getCachedContext")]
    public static partial SwsContext* sws_getCachedContext(SwsContext* context, int srcW, int srcH, [NativeTypeName("enum AVPixelFormat")] AVPixelFormat srcFormat, int dstW, int dstH, [NativeTypeName("enum AVPixelFormat")] AVPixelFormat dstFormat, int flags, [NativeTypeName("SwsFilter *")] void* srcFilter, [NativeTypeName("SwsFilter *")] void* dstFilter, [NativeTypeName("const double *")] double* param);

    [LibraryImport("swscale", EntryPoint = "sws_freeContext")]
    public static partial void sws_freeContext(SwsContext* swsContext);

    [LibraryImport("swscale", EntryPoint = "sws_scale")]
    public static partial int sws_scale(SwsContext* c, [NativeTypeName("const uint8_t *const *")] byte** srcSlice, [NativeTypeName("const int *")] int* srcStride, int srcSliceY, int srcSliceH, [NativeTypeName("uint8_t *const *")] byte** dst, [NativeTypeName("const int *")] int* dstStride);
}
