/*
 * Mirrors the native hardware configuration entry; field order sets the layout, so it must stay
 * unchanged.
 */
using Norderio.Ffmpeg.native.avutil;

namespace Norderio.Ffmpeg.native.avcodec;

internal struct AVCodecHWConfig
{
    [NativeTypeName("enum AVPixelFormat")]
    public AVPixelFormat pix_fmt;

    public int methods;

    [NativeTypeName("enum AVHWDeviceType")]
    public AVHWDeviceType device_type;
}
