using Norderio.Ffmpeg.Filters;

namespace INPUT.Lib.NodeData;

/// <summary>
/// Provides a representation class for watermark nodes.
/// </summary>
/// <remarks>
/// Watermark nodes should receive a video and an image, for the
/// watermark.
/// </remarks>
public record WatermarkNodeData : INodeData
{
	/// <summary>
	/// Source may be null; it is only stored and never checked here.
	/// </summary>
	public WatermarkNodeData(object? source)
	{
		Source = source;
	}

	public object? Source { get; init; }
	public string? Watermark { get; init; }
	public double Alpha { get; init; }
	public SubtitleAlignment Alignment { get; init; }

	/// <summary>
	/// Equality comes from the record, so Source, Watermark, Alpha and Alignment must all match,
	/// and the runtime type too.
	/// </summary>
	public bool Equals(INodeData? other) => other is WatermarkNodeData x && Equals(x);
}
