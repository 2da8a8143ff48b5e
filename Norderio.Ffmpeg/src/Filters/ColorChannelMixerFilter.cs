/*
 * Declares the colorchannelmixer video filter, with Alpha tagged as its aa option.
 */
namespace Norderio.Ffmpeg.Filters;

public record ColorChannelMixerFilter() : FilterSpecBase
{
	public override string Filter => "colorchannelmixer";
	public override MediaTypes Inputs => MediaTypes.Video;
	[FilterProperty("aa")]
	public double? Alpha { get; init; }
}
