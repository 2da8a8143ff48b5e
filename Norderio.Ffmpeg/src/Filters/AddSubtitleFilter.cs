using System.IO;

namespace Norderio.Ffmpeg.Filters;

public record AddSubtitleFilter : FilterSpecBase
{
	/// <summary>
	/// The filter's name; its options come from the properties below.
	/// </summary>
	private readonly string _filter = "subtitles";

	public override string Filter => _filter;
	public override MediaTypes Inputs => MediaTypes.Video;

	[FilterProperty("filename")]
	public FileInfo? File { get; set; }

	[FilterProperty("stream_index")]
	public int StreamIndex { get; set; }
}
