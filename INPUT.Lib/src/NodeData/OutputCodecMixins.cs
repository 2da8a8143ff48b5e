using INPUT.Lib.Models;

namespace INPUT.Lib.NodeData;

public static class OutputCodecMixins
{
    /// <summary>
    /// Only these five codecs count as image outputs; any other value gives false.
    /// </summary>
    public static bool IsImageType(this OutputCodec codec)
    {
        return codec switch
        {
            OutputCodec.Cur or OutputCodec.Png or OutputCodec.Bmp or OutputCodec.Jpeg or OutputCodec.Tif => true,
            _ => false,
        };
    }
}
