using System;
using System.Collections.Generic;
using System.Text;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Frame rate conversion filter.
/// </summary>
public record FramesPerSecondFilter : FilterSpecBase
{
	readonly MediaTypes inputs;
	readonly string filter;
	double? framesPerSecond;

	/// <summary>
	/// Create an instance of <see cref="FramesPerSecondFilter"/>.
	/// </summary>
	public FramesPerSecondFilter()
	{
		inputs = MediaTypes.Video;
		filter = "fps";
	}

	/// <summary>
	/// The media types which are accepted as input.
	/// </summary>
	public override MediaTypes Inputs => inputs;

	/// <summary>
	/// The filter name.
	/// </summary>
	public override string Filter => filter;

	/// <summary>
	/// The output frame rate in frames per second.
	/// </summary>
	public double? FramesPerSecond
	{
		get { return framesPerSecond; }
		init { framesPerSecond = value; }
	}

	/// <inheritdoc />
	protected override bool PrintMembers(StringBuilder builder)
	{
		if (base.PrintMembers(builder))
			builder.Append(", ");

		builder.Append(nameof(FramesPerSecond)).Append(" = ");
		// A null rate appends nothing, leaving "FramesPerSecond = " with no value.
		builder.Append(FramesPerSecond);

		return true;
	}

	/// <inheritdoc />
	protected override IEnumerable<string> Arguments()
	{
		// A null rate produces no argument, leaving the rate unset on the command line.
		if (FramesPerSecond is not null)
			yield return FormattableString.Invariant($"{FramesPerSecond}");
	}
}
