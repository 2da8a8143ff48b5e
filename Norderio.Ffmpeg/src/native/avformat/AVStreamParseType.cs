namespace Norderio.Ffmpeg.native.avformat;

/// <summary>
/// Values equal the native enum's and must stay as numbered.
/// </summary>
internal enum AVStreamParseType
{
    AVSTREAM_PARSE_NONE = 0,
    AVSTREAM_PARSE_FULL = 1,
    AVSTREAM_PARSE_HEADERS = 2,
    AVSTREAM_PARSE_TIMESTAMPS = 3,
    AVSTREAM_PARSE_FULL_ONCE = 4,
    AVSTREAM_PARSE_FULL_RAW = 5,
}
