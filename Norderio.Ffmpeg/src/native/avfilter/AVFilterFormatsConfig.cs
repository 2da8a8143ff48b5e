using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avfilter;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVFilterFormatsConfig</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVFilterFormatsConfig
{
    [NativeTypeName("AVFilterFormats *")]
    public void* formats;

    [NativeTypeName("AVFilterFormats *")]
    public void* samplerates;

    [NativeTypeName("AVFilterChannelLayouts *")]
    public void* channel_layouts;

    [NativeTypeName("AVFilterFormats *")]
    public void* color_spaces;

    [NativeTypeName("AVFilterFormats *")]
    public void* color_ranges;

    [NativeTypeName("AVFilterFormats *")]
    public void* alpha_modes;
}
