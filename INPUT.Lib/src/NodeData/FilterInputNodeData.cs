/*
 * Input node data for filter-generated streams with no file behind them: an empty name, the
 * default codec, an input frame rate of 1 and no metadata. Stream types come from each filter
 * spec's outputs, and Duration defaults to three seconds.
 */
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Models;

namespace INPUT.Lib.NodeData;

public class FilterInputNodeData : BaseInputNodeData, IHaveStreamTypes
{
    public TimeSpan Duration { get; init; } = TimeSpan.FromSeconds(3);
    public List<FilterSpecBase> Streams { get; init; } = new();

    public FilterInputNodeData(object source, NodeDataTypes outputTypes) : base(source, "", default, 1, outputTypes, null, InputNodeState.None, null)
    {
    }

    public IEnumerable<StreamTypes> StreamTypes => Streams.Select(x => (StreamTypes)x.Outputs);

    public override bool Equals(INodeData? other)
    {
        // Uses "is", so derived types also match. Streams and Duration are not compared.
        return other is FilterInputNodeData fisnd && Equals(fisnd);
    }

    protected bool Equals(FilterInputNodeData other)
    {
        return base.Equals(other);
    }
}
