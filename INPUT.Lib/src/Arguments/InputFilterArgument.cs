/*
 * An "-i" input whose value is always the filter's Url; assignments to Value are ignored. Each
 * read of ModifierArguments builds a new list holding "-f lavfi" and an out-point taken from
 * Duration, so items added to that list are not kept. The input format is the filter itself.
 */
using System.Diagnostics.CodeAnalysis;
using Norderio.Ffmpeg.Sources;
using INPUT.Lib.Arguments.Interfaces;
using Stream = INPUT.Lib.Models.Stream;

namespace INPUT.Lib.Arguments;

public class InputFilterArgument : SimpleSwitchArgument, IFfmpegInputArgument
{
	public InputFilterArgument(LibAVFilterInput filter) : base("-i", filter.Url)
	{
		Filter = filter;
	}

	public IReadOnlyList<Stream> Streams { get; } = Array.Empty<Stream>();

	public IList<IOption> ModifierArguments =>
	[
		new ForceInputCodecArgument( "lavfi" ),
		new TimeMarkOutArgument( Duration )
	];

	public LibAVFilterInput Filter { get; init; } = null!;
	IInputSource IFfmpegInputArgument.InputFormat => Filter;
	string IOption.Value { get => Filter.Url; [ExcludeFromCodeCoverage] set { } }

	public TimeSpan Duration { get; init; }
}
