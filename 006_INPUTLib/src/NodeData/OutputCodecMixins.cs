using INPUT.Lib.Models;

namespace INPUT.Lib.NodeData;

public static class OutputCodecMixins
{
    /// <summary>
    /// Only these four codecs count as image outputs; any other value gives false.
    /// </summary>
    public static bool IsImageType(this OutputCodec codec)
    {
        return codec switch
        {
            OutputCodec.Cur or OutputCodec.Png or OutputCodec.Bmp or OutputCodec.Jpeg => true,
            _ => false,
        };
    }
}
