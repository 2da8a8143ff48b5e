/*
 * Classifies a probed stream as image, video, audio, subtitle or data output. It checks the
 * container format and the codec name before the stream's codec type.
 */
using Norderio.Ffmpeg.Codec;
using INPUT.Lib.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Stream = INPUT.Lib.Models.Stream;
using static INPUT.Lib.NodeData.CodecIdMixins;

namespace INPUT.Lib.NodeData;

public static class NodeDataTypeMixins
{
    /// <summary>
    /// Computed once as the names of every CodecId whose codec has the image media type; lookups
    /// are case-sensitive.
    /// </summary>
    private static HashSet<string> ImageCodecs { get; } = new(EnumEnumerable
        .GetEnumValues<CodecId>()
        .Where(static x => x.GetCodec() is { MediaType: MediaType.Image })
        .Select(static x => x.GetName()));

    public static NodeDataTypes GetNodeDataType(this Stream stream, string formatName = null)
    {
        var codecType = stream.CodecType?.ToUpperInvariant();
        var codecName = stream.CodecName;

        if (formatName == "image2")
            return NodeDataTypes.Image;

        // This runs before the type switch, so a stream reported as video whose codec is an image
        // codec is still classed as Image.
        if (codecName is not null && ImageCodecs.Contains(codecName))
            return NodeDataTypes.Image;

        // The codec type was upper-cased, so matching ignores case. A null or unrecognised type
        // falls back to SameAsSource.
        switch (codecType)
        {
            case "VIDEO":
                return NodeDataTypes.Video;
            case "AUDIO":
                return NodeDataTypes.Audio;
            case "SUBTITLE":
                return NodeDataTypes.Subtitle;
            case "DATA" or "ATTACHMENT":
                return NodeDataTypes.Data;
        }

        return NodeDataTypes.SameAsSource;
    }
}
