namespace Norderio.Ffmpeg.native.avutil;

internal enum AVChannelOrder
{
    AV_CHANNEL_ORDER_UNSPEC = 0,
    AV_CHANNEL_ORDER_NATIVE = 1,
    AV_CHANNEL_ORDER_CUSTOM = 2,
    AV_CHANNEL_ORDER_AMBISONIC = 3,
    /// <summary>
    /// FF_CHANNEL_ORDER_NB counts the orders; it is not a valid order.
    /// </summary>
    FF_CHANNEL_ORDER_NB = 4,
}
