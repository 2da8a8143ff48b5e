using System;
using Norderio.Ffmpeg.Models;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Pad videos at the start and end with cloned or colored frames.
/// </summary>
public record TPadFilter : FilterSpecBase
{
	/// <summary>
	/// Value written to start_mode or stop_mode when cloning; any other mode is left unset so the
	/// filter's own default applies.
	/// </summary>
	private const string CloneMode = "clone";

	public override string Filter => "tpad";
	public override MediaTypes Inputs => MediaTypes.Video;

	/// <summary>
	/// Indicate the number of frames to clone or pad at the start of the video.
	/// </summary>
	[FilterProperty("start")]
	public int? StartFrames { get; init; }

	/// <summary>
	/// Indicate the number of frames to clone or pad at the end of the video.
	/// </summary>
	[FilterProperty("stop")]
	public int? StopFrames { get; init; }

	/// <summary>
	/// When this is true, the filter will clone frames at the beginning of the stream.
	/// Otherwise, the filter will inject colored frames at the beginning of the stream.
	/// </summary>
	public bool CloneFirst
	{
		// Reads back from the stored mode string, so it is true only when the field holds exactly
		// the clone value.
		get => _StartMode == CloneMode;
		// Setting false stores null rather than a colour mode, so the option is omitted instead of
		// being written explicitly.
		init => _StartMode = value ? CloneMode : null;
	}

	/// <summary>
	/// When this is true, the filter will clone frames at the end of the stream.
	/// Otherwise, the filter will inject colored frames at the end of the stream.
	/// </summary>
	public bool CloneLast
	{
		get => _StopMode == CloneMode;
		init => _StopMode = value ? CloneMode : null;
	}
	/// <summary>
	/// Private fields carry the option values so the public surface stays a bool while the filter
	/// receives a string.
	/// </summary>
	[FilterProperty("start_mode")]
	private readonly string? _StartMode;

	[FilterProperty("stop_mode")]
	private readonly string? _StopMode;

	/// <summary>
	/// Indicate the duration of padding to add at the start of the stream.
	/// </summary>
	[FilterProperty("start_duration")]
	public TimeSpan? StartDuration { get; init; }

	/// <summary>
	/// Indicate the duration of padding to add at the end of the stream.
	/// </summary>
	[FilterProperty("stop_duration")]
	public TimeSpan? StopDuration { get; init; }

	/// <summary>
	/// The color to inject when adding padding.
	/// </summary>
	[FilterProperty("color")]
	public Color? Color { get; init; }
}
