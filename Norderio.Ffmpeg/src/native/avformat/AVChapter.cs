using System.Runtime.CompilerServices;
namespace Norderio.Ffmpeg.native.avformat;

/// <summary>
/// <para>
///  Chapter element.
/// </para>
/// </summary>
internal struct AVChapter
{
    /// <summary>
    /// Unique identifier of the chapter within its container.
    /// </summary>
    [NativeTypeName("int64_t")]
    public long id;

    /// <summary>
    /// Scale for start and end.
    /// </summary>
    public Norderio.Ffmpeg.native.avutil.AVRational time_base;

    /// <summary>
    /// start and end are in time_base units; with a time_base of 1/1000, a start of 5000 means 5
    /// seconds.
    /// </summary>
    [NativeTypeName("int64_t")]
    public long start;

    /// <summary>
    /// End of the chapter in time_base units; it is not earlier than start.
    /// </summary>
    [NativeTypeName("int64_t")]
    public long end;

    /// <summary>
    /// Owned by the chapter and freed together with it.
    /// </summary>
    public unsafe Norderio.Ffmpeg.native.avutil.AVDictionary* metadata;
}

/// <summary>
/// <para>
///  Different duration estimation methods.
/// </para>
/// </summary>
[NativeTypeName("unsigned int")]
internal enum AVDurationEstimationMethod : uint
{
    /// <summary>
    /// <para>
    ///  Duration accurately estimated from PTSes.
    /// </para>
    /// </summary>
    AVFMT_DURATION_FROM_PTS,

    /// <summary>
    /// <para>
    ///  Duration estimated from a stream with a known duration.
    /// </para>
    /// </summary>
    AVFMT_DURATION_FROM_STREAM,

    /// <summary>
    /// <para>
    ///  Duration estimated from bitrate (less accurate).
    /// </para>
    /// </summary>
    AVFMT_DURATION_FROM_BITRATE,
}
