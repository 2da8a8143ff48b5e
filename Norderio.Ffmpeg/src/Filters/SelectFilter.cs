using System.Collections.Generic;
using System.Text;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Select filter, used to select frames from video streams (https://ffmpeg.org/ffmpeg-filters.html#select_002c-aselect).
/// </summary>
public record SelectFilter : FilterSpecBase, IEquatable<SelectFilter> {
	private readonly MediaTypes inputs = MediaTypes.Video;
	private readonly string filter = "select";
	private readonly string? expression;

	/// <inheritdoc />
	public override MediaTypes Inputs => inputs;
	/// <inheritdoc />
	public override string Filter => filter;
	/// <summary>
	/// Expression representing which frames are sent to the output.
	/// </summary>
	public string? Expression { get => expression; init => expression = value; }
	/// <inheritdoc />
	protected override IEnumerable<string> Arguments() {
		// The expression is wrapped in single quotes as written, with no escaping; a null
		// Expression yields expr=''.
		yield return $"""expr='{Expression}'""";
	}
	/// <inheritdoc />
	protected override bool PrintMembers(StringBuilder builder) {
		// Mirrors the scale filter: the comma goes in only after base output.
		if (base.PrintMembers(builder)) {
			builder.Append(", ");
		}
		builder.Append($"""Expression = {Expression}""");
		return true;
	}

	/// <inheritdoc />
	public override int GetHashCode() => ((base.GetHashCode() * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(inputs)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(filter)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(expression);
	/// <inheritdoc />
	public virtual bool Equals(SelectFilter? other) => (object)this == other || (base.Equals(other) && EqualityComparer<MediaTypes>.Default.Equals(inputs, other.inputs) && EqualityComparer<string>.Default.Equals(filter, other.filter) && EqualityComparer<string?>.Default.Equals(expression, other.expression));
	/// <inheritdoc />
	protected SelectFilter(SelectFilter original) : base(original) {
		// Every field must be copied, or "with" copies silently revert it to its initializer.
		inputs = original.inputs;
		filter = original.filter;
		expression = original.expression;
	}
	/// <summary>
	/// Creates a select filter with default settings.
	/// </summary>
	public SelectFilter() {
	}
}
