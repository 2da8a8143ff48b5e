namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Transpose (rotate and/or flip) video.
/// </summary>
public record TransposeFilter : FilterSpecBase
{
	/// <summary>
	/// Only video inputs are accepted; audio streams cannot feed this filter.
	/// </summary>
	public override MediaTypes Inputs { get; } = MediaTypes.Video;
	/// <summary>
	/// Filter name passed to FFmpeg; options come from the attributed properties.
	/// </summary>
	public override string Filter { get; } = "transpose";

	/// <summary>
	/// The direction (flip and/or rotation) to apply to the video stream.
	/// </summary>
	[FilterProperty("dir")]
	public TransposeDirection Direction { get; init; }

	/// <summary>
	/// The passthrough mode of the main stream.
	/// </summary>
	[FilterProperty("passthrough")]
	public TransposePassthrough Passthrough { get; init; }
}
