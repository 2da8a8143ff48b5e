/*
 * Selects which kind of configuration to query for a codec, from pixel format (0) to alpha mode
 * (7).
 */
namespace Norderio.Ffmpeg.native.avcodec;

[NativeTypeName("unsigned int")]
internal enum AVCodecConfig : uint
{
    AV_CODEC_CONFIG_PIX_FORMAT = 0,
    AV_CODEC_CONFIG_FRAME_RATE = 1,
    AV_CODEC_CONFIG_SAMPLE_RATE = 2,
    AV_CODEC_CONFIG_SAMPLE_FORMAT = 3,
    AV_CODEC_CONFIG_CHANNEL_LAYOUT = 4,
    AV_CODEC_CONFIG_COLOR_RANGE = 5,
    AV_CODEC_CONFIG_COLOR_SPACE = 6,
    AV_CODEC_CONFIG_ALPHA_MODE = 7,
}
