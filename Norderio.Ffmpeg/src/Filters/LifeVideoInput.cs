/*
 * Builds the argument list for ffmpeg's life filter: size always comes from Width and Height,
 * while rate and seed appear only when set.
 */
using System.Collections.Generic;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// https://ffmpeg.org/ffmpeg-filters.html#life
/// </summary>
public record LifeVideoInput( int Width, int Height ) : FilterSpecBase
{
	public LifeVideoInput() : this( 640, 480 )
	{ }

    public override MediaTypes Inputs => MediaTypes.Video;

	public override string Filter => "life";

	public Rational? Rate  { get; init; }
	public int? Seed { get; init; }

	protected override IEnumerable<string> Arguments()
	{
		yield return $"size={Width}x{Height}";

		// Rate is written as a fraction, so a Rational of 25 over 1 becomes rate=25/1.
		if ( Rate is { } rate )
			yield return $"rate={rate.Num}/{rate.Den}";

		if ( Seed is { } seed )
			yield return $"seed={seed}";
	}
}
