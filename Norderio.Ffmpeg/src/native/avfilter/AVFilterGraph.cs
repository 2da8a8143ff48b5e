using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avfilter;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVFilterGraph</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVFilterGraph
{
    public AVClass* av_class;

    /// <summary>
    /// Holds nb_filters contexts owned by the graph; avfilter_graph_free releases every one of
    /// them.
    /// </summary>
    public AVFilterContext** filters;

    [NativeTypeName("unsigned int")]
    public uint nb_filters;

    [NativeTypeName("char *")]
    public sbyte* scale_sws_opts;

    public int thread_type;

    public int nb_threads;

    public void* opaque;

    /// <summary>
    /// Anything stored here must be a native function or an UnmanagedCallersOnly method using the C
    /// calling convention.
    /// </summary>
    [NativeTypeName("avfilter_execute_func *")]
    public delegate* unmanaged[Cdecl]<AVFilterContext*, delegate* unmanaged[Cdecl]<AVFilterContext*, void*, int, int, int>, void*, int*, int, int> execute;

    [NativeTypeName("char *")]
    public sbyte* aresample_swr_opts;

    [NativeTypeName("unsigned int")]
    public uint max_buffered_frames;
}
