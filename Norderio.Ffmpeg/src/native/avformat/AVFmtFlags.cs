namespace Norderio.Ffmpeg.native.avformat;

/// <summary>
/// The AVFMT_* format flags of libavformat/avformat.h, the type of the flags field of
/// <see cref="AVInputFormat"/> and <see cref="AVOutputFormat"/>.
/// </summary>
[Flags]
internal enum AVFmtFlags
{
    AVFMT_NOFILE = 0x0001,
    AVFMT_NEEDNUMBER = 0x0002,
    AVFMT_EXPERIMENTAL = 0x0004,
    AVFMT_SHOW_IDS = 0x0008,
    AVFMT_GLOBALHEADER = 0x0040,
    AVFMT_NOTIMESTAMPS = 0x0080,
    AVFMT_GENERIC_INDEX = 0x0100,
    AVFMT_TS_DISCONT = 0x0200,
    AVFMT_VARIABLE_FPS = 0x0400,
    AVFMT_NODIMENSIONS = 0x0800,
    AVFMT_NOSTREAMS = 0x1000,
    AVFMT_NOBINSEARCH = 0x2000,
    AVFMT_NOGENSEARCH = 0x4000,
    AVFMT_NO_BYTE_SEEK = 0x8000,
    AVFMT_TS_NONSTRICT = 0x20000,
    AVFMT_TS_NEGATIVE = 0x40000,
    AVFMT_SEEK_TO_PTS = 0x4000000,
}
