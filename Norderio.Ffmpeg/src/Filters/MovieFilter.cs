/*
 * Describes ffmpeg's movie filter, tagging FileName with the filter option name filename.
 */
using System.IO;

namespace Norderio.Ffmpeg.Filters;

public record MovieFilter : FilterSpecBase
{
	public override string Filter => "movie";
	public override MediaTypes Inputs => MediaTypes.Video;

	[FilterProperty( "filename" )]
	public FileInfo? FileName { get; init; }

#pragma warning disable CS8618
	public MovieFilter() { }
#pragma warning restore CS8618
}
