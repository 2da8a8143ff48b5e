using INPUT.Lib.NodeData;
using System;
using System.Collections.Generic;

namespace INPUT.Lib.CalreroParser;

/// <summary>
/// Represents a merge request for a parser.
/// </summary>
public record ParserMergeRequest
{
    /// <summary>
    /// Lets a single node be passed where a merge request is expected, with MaintainTimes left
    /// true.
    /// </summary>
    public static implicit operator ParserMergeRequest(BaseFileInputNodeData node) => new() { Nodes = new[] {node} };

    /// <summary>
    /// Indicates whether to maintain the times of the frames, even if frames are missing.
    /// </summary>
    public bool MaintainTimes { get; init; } = true;

    /// <summary>
    /// Blocking collection of node streams to merge.
    /// </summary>
    public IReadOnlyList<BaseFileInputNodeData> Nodes { get; init; } = Array.Empty<BaseFileInputNodeData>();
}
