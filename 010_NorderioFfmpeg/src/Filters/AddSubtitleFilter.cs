using System.IO;

namespace Norderio.Ffmpeg.Filters;

public record AddSubtitleFilter : FilterSpecBase
{
	/// <summary>
	/// Placeholders in braces name the properties whose values fill the FFmpeg option string.
	/// </summary>
	private readonly string _filter = "subtitles=filename='{Filename}':stream_index={StreamIndex}";

	public override string Filter => _filter;
	public override MediaTypes Inputs => MediaTypes.Video;

	[FilterProperty("filename")]
	public FileInfo? File { get; set; }

	[FilterProperty("stream_index")]
	public int StreamIndex { get; set; }
}
