using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Pixel format filter.
/// </summary>
public record FormatFilter : FilterSpecBase
{
	readonly MediaTypes inputs = MediaTypes.Video;
	readonly string filter = "format";

	IReadOnlyList<string> formats;

	/// <summary>
	/// Creates an instance of <see cref="FormatFilter"/>.
	/// </summary>
	/// <param name="formats">The pixel formats to be filtered.</param>
	public FormatFilter(params string[] formats)
	{
		// A call with no arguments gives an empty array, not null, so Formats is non-null unless
		// set to null through the initializer.
		Formats = formats;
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
	/// Pixel format names or aliases, separated by "|".
	/// </summary>
	public IReadOnlyList<string> Formats
	{
		get { return formats; }
		init { formats = value; }
	}

	/// <inheritdoc />
	protected override bool PrintMembers(StringBuilder builder)
	{
		// The separator goes in only when the base printed something, so the member list never
		// starts with a stray comma.
		if (base.PrintMembers(builder))
			builder.Append(", ");

		builder.Append(nameof(Formats)).Append(" = ");
		builder.Append(Formats);

		return true;
	}

	/// <inheritdoc />
	protected override IEnumerable<string> Arguments()
	{
		// An empty list yields no argument at all, so the filter is rendered by name alone rather
		// than with an empty option value.
		if (Formats.Count > 0)
			yield return string.Join("|", Formats);
	}
}
