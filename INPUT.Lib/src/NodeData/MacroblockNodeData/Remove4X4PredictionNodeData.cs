namespace INPUT.Lib.NodeData.MacroblockNodeData;

/// <summary>
/// Provides information for nodes that take video input, and produce video
/// output whith all 4x4 prediction remnants removed.
/// </summary>
/// <param name="Source">
/// Source object from which this instance has been constructed.
/// </param>
public record Remove4X4PredictionNodeData(object? Source)
	: MacroblockAnalysisNodeData(Source);
