/*
 * Builds the codecview video filter's arguments, turning the set MotionVectors flags into one mv
 * option whose values are joined with plus signs.
 */
namespace Norderio.Ffmpeg.Filters;

using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using Norderio.Ffmpeg.Extensions.Internal;

public record CodecViewFilter() : FilterSpecBase
{
	private readonly MediaTypes inputs = MediaTypes.Video;
	private readonly string filter = "codecview";

	public override MediaTypes Inputs => this.inputs;
	public override string Filter => this.filter;
	public MotionVectors MotionVectors { get; init; }

	protected override IEnumerable<string> Arguments()
	{
		// With no flags set, no arguments are produced.
		if (this.MotionVectors == 0)
		{
			yield break;
		}

		IEnumerable<MotionVectors> selected = Enum.GetValues<MotionVectors>().Where(this.IsSelected);
		yield return "mv=" + string.Join("+", selected.Select(x => x.GetDescription()).OfType<string>());
	}

	/// <summary>
	/// Zero-valued members are skipped because HasFlag reports a zero flag as always set.
	/// </summary>
	private bool IsSelected(MotionVectors x) => x > 0 && this.MotionVectors.HasFlag(x);
}
