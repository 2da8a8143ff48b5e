using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avutil;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVClass</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVClass
{
    [NativeTypeName("const char *")]
    public sbyte* class_name;

    /// <summary>
    /// Unmanaged Cdecl function pointers, so calls through them use the C calling convention.
    /// </summary>
    [NativeTypeName("const char *(*)(void *)")]
    public delegate* unmanaged[Cdecl]<void*, sbyte*> item_name;

    /// <summary>
    /// AVOption is not declared here, so the pointer is void and read only through native calls.
    /// </summary>
    [NativeTypeName("const struct AVOption *")]
    public void* option;

    public int version;

    public int log_level_offset_offset;

    public int parent_log_context_offset;

    /// <summary>
    /// AVClassCategory is a C enum, kept as int so the field keeps its width and offset.
    /// </summary>
    [NativeTypeName("AVClassCategory")]
    public int category;

    [NativeTypeName("AVClassCategory (*)(void *)")]
    public delegate* unmanaged[Cdecl]<void*, int> get_category;

    [NativeTypeName("int (*)(struct AVOptionRanges **, void *, const char *, int)")]
    public delegate* unmanaged[Cdecl]<void**, void*, sbyte*, int, int> query_ranges;

    [NativeTypeName("void *(*)(void *, void *)")]
    public delegate* unmanaged[Cdecl]<void*, void*, void*> child_next;

    [NativeTypeName("const struct AVClass *(*)(void **)")]
    public delegate* unmanaged[Cdecl]<void**, AVClass*> child_class_iterate;

    public int state_flags_offset;
}
