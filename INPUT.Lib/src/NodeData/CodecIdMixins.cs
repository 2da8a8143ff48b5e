using Norderio.Ffmpeg.Codec;

namespace INPUT.Lib.NodeData;

/// <summary>
/// The kind of media a codec id carries as node data sorts inputs: the still-picture codecs
/// (PNG, BMP, GIF) are images.
/// </summary>
internal static class CodecIdMixins
{
    internal enum MediaType
    {
        Other,
        Image
    }

    internal record CodecInfo(MediaType MediaType);

    public static CodecInfo GetCodec(this CodecId codecId) =>
        new(codecId is CodecId.Png or CodecId.Bmp or CodecId.Gif ? MediaType.Image : MediaType.Other);
}
