using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avfilter;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVFilterContext</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVFilterContext
{
    public AVClass* av_class;

    public AVFilter* filter;

    [NativeTypeName("char *")]
    public sbyte* name;

    public AVFilterPad* input_pads;

    /// <summary>
    /// Arrays of link pointers with nb_inputs and nb_outputs entries; index only below those
    /// counts.
    /// </summary>
    public AVFilterLink** inputs;

    [NativeTypeName("unsigned int")]
    public uint nb_inputs;

    public AVFilterPad* output_pads;

    public AVFilterLink** outputs;

    [NativeTypeName("unsigned int")]
    public uint nb_outputs;

    /// <summary>
    /// Private state laid out by the filter itself; treat it as opaque.
    /// </summary>
    public void* priv;

    public AVFilterGraph* graph;

    public int thread_type;

    public int nb_threads;

    [NativeTypeName("struct AVFilterCommand *")]
    public void* command_queue;

    [NativeTypeName("char *")]
    public sbyte* enable_str;

    public void* enable;

    public double* var_values;

    public int is_disabled;

    public AVBufferRef* hw_device_ctx;

    [NativeTypeName("unsigned int")]
    public uint ready;

    public int extra_hw_frames;
}
