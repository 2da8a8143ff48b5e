/*
 * Unix tool locator: only FFmpeg resolves, to the bare name "ffmpeg", and every other tool throws
 * NotSupportedException when read.
 */
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.Settings;

[SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
internal class UnixTools : IExternalTools
{
    public string FFmpeg => "ffmpeg";

    /// <summary>
    /// These throw on read, so callers on Linux and macOS must not touch any tool except FFmpeg.
    /// </summary>
    public string FFmpegArchived => throw new NotSupportedException();

    public string FFmpegX86 => throw new NotSupportedException();

    public string BmxTransWrap => throw new NotSupportedException();

    public string ImageAlignment => throw new NotSupportedException();

    public string MediaInfo => throw new NotSupportedException();

    public string GraphStudio => throw new NotSupportedException();

    public string Exif => throw new NotSupportedException();

    public string Hxd => throw new NotSupportedException();
}
