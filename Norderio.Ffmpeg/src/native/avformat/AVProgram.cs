using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avformat;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVProgram</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVProgram
{
    /// <summary>
    /// id is the format's own program identifier, distinct from the position in
    /// AVFormatContext.programs.
    /// </summary>
    public int id;

    public int flags;

    [NativeTypeName("enum AVDiscard")]
    public AVDiscard discard;

    /// <summary>
    /// Holds nb_stream_indexes entries, each an index into AVFormatContext.streams, not a stream
    /// id.
    /// </summary>
    [NativeTypeName("unsigned int *")]
    public uint* stream_index;

    [NativeTypeName("unsigned int")]
    public uint nb_stream_indexes;

    public AVDictionary* metadata;

    public int program_num;

    public int pmt_pid;

    public int pcr_pid;

    public int pmt_version;

    [NativeTypeName("int64_t")]
    public long start_time;

    [NativeTypeName("int64_t")]
    public long end_time;

    [NativeTypeName("int64_t")]
    public long pts_wrap_reference;

    public int pts_wrap_behavior;
}
