namespace Norderio.Ffmpeg.Filters;

public record AFormatFilter : FilterSpecBase
{
	private readonly MediaTypes _inputs = MediaTypes.Audio;
	/// <summary>
	/// Both placeholders always appear, so each option is emitted even when its property is null.
	/// </summary>
	private readonly string _filter = "aformat=sample_fmts={SampleFormats}:channel_layouts={ChannelLayouts}";

	public override MediaTypes Inputs => _inputs;
	public override string Filter => _filter;

	[FilterProperty("sample_fmts")]
	public string? SampleFormats { get; init; }

	[FilterProperty("channel_layouts")]
	public string? ChannelLayouts { get; init; }
}
