/*
 * Holds time-padding settings for a node; INodeData equality defers to record equality over Source
 * and all six settings.
 */
using System.Drawing;

namespace INPUT.Lib.NodeData;

public record TimePadNodeData(object Source) : INodeData
{
	public Color? FillColor { get; init; }
	public bool CloneFirst { get; init; }
	public TimeSpan? StartDuration { get; init; }
	public TimeSpan? StopDuration { get; init; }
	public double? FrameRate { get; init; }
	public bool CloneLast { get; init; }

	public bool Equals(INodeData? other) => other is TimePadNodeData x && Equals(x);
}
