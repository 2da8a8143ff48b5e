namespace Norderio.Ffmpeg.Filters;

public record AFormatFilter : FilterSpecBase
{
	private readonly MediaTypes _inputs = MediaTypes.Audio;
	/// <summary>
	/// The filter's name; its options come from the properties below.
	/// </summary>
	private readonly string _filter = "aformat";

	public override MediaTypes Inputs => _inputs;
	public override string Filter => _filter;

	[FilterProperty("sample_fmts")]
	public string? SampleFormats { get; init; }

	[FilterProperty("channel_layouts")]
	public string? ChannelLayouts { get; init; }
}
