namespace INPUT.Lib.NodeData.MacroblockNodeData;

/// <summary>
/// Provides information for nodes that take video input, and produce video
/// output with macroblock data represented in some way.
/// </summary>
/// <param name="Source">
/// Source object from which this instance has been constructed.
/// </param>
public record VisualizeMacroblockNodeData(object? Source)
	: MacroblockAnalysisNodeData(Source)
{
	/// <summary>
	/// Each flag defaults to false, so a node draws no colorized blocks or motion vectors until a
	/// flag is set. The flags take part in record equality, so changing any one makes the node
	/// unequal to its previous state.
	/// </summary>
	public bool IncludeColorizedRepresentation { get; init; } = false;
	public bool IncludeForwardPredictedMotionVectorsOfPFrames { get; init; } = false;
	public bool IncludeForwardPredictedMotionVectorsOfBFrames { get; init; } = false;
	public bool IncludeBackwardPredictedMotionVectorsOfBFrames { get; init; } = false;
}

/// <summary>
/// Provides information for nodes that take video input, and produce video
/// output with macroblock type data represented in some way.
/// </summary>
/// <param name="Source">
/// Source object from which this instance has been constructed.
/// </param>
public record VisualizeMacroblockTypesNodeData(object? Source)
	: VisualizeMacroblockNodeData(Source);

/// <summary>
/// Provides information for nodes that take video input, and produce video
/// output with macroblock quantization parameter data represented in some
/// way.
/// </summary>
/// <param name="Source">
/// Source object from which this instance has been constructed.
/// </param>
public record VisualizeQuantizationParameterNodeData(object? Source)
	: VisualizeMacroblockNodeData(Source);
