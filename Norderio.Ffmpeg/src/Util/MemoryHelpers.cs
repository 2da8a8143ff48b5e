/*
 * Passes straight through to FFmpeg's av_malloc and av_free. Memory obtained from Allocate should
 * be released with this Free.
 */
using Norderio.Ffmpeg.native.avutil;
using System;

namespace Norderio.Ffmpeg.Util;

public static unsafe class MemoryHelpers
{
    public static void* Allocate([NativeTypeName("size_t")] nuint size)
    {
        return C.av_malloc(size);
    }

    public static void Free(void* ptr)
    {
        C.av_free(ptr);
    }
}
