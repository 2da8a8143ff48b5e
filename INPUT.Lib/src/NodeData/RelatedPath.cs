/*
 * Immutable record pairing a path with an optional channel and stream type; record equality
 * compares all three.
 */
using INPUT.Lib.Models;
using Newtonsoft.Json;

namespace INPUT.Lib.NodeData;

public record RelatedPath(string Path)
{
    /// <summary>
    /// Json.NET builds the record through this constructor, with Path starting as null, and then
    /// fills in the properties from the JSON.
    /// </summary>
    [JsonConstructor]
    private RelatedPath() : this((string)null)
    {
    }

    public RelatedPath(string path, string channel, StreamTypes? streamType) : this(path)
    {
        Channel = channel;
        StreamType = streamType;
    }

    public string Channel { get; init; }

    public StreamTypes? StreamType { get; init; }
}
