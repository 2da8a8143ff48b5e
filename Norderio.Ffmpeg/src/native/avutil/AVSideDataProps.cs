namespace Norderio.Ffmpeg.native.avutil;

/// <summary>
/// Each value is one bit, so properties combine with bitwise OR.
/// </summary>
internal enum AVSideDataProps
{
    AV_SIDE_DATA_PROP_GLOBAL = 1,
    AV_SIDE_DATA_PROP_MULTI = 2,
    AV_SIDE_DATA_PROP_SIZE_DEPENDENT = 4,
    AV_SIDE_DATA_PROP_COLOR_DEPENDENT = 8,
    AV_SIDE_DATA_PROP_CHANNEL_DEPENDENT = 16,
}
