/*
 * ScaleFilter describes an ffmpeg scale step as an immutable record: its input type is fixed to
 * video and its name to "scale", while width, height, aspect mode and algorithm are set through
 * init properties tagged with option names. Equality, hashing, copying and printing are written
 * out by hand, and each one lists every field, so a new field must be added to all four.
 */
using System.Collections.Generic;
using System.Text;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Scale filter, used to scale video streams (https://ffmpeg.org/ffmpeg-filters.html#scale-1).
/// </summary>
public record ScaleFilter : FilterSpecBase, IEquatable<ScaleFilter> {
	/// <summary>
	/// Although fixed, inputs and filter are still compared in Equals, mixed into GetHashCode and
	/// copied by the copy constructor, just like the settable fields.
	/// </summary>
	private readonly MediaTypes inputs = MediaTypes.Video;
	private readonly string filter = "scale";
	private readonly string? width;
	private readonly string? height;
	private readonly ForceAspectRatio? forceAspectRatio;
	/// <summary>
	/// When Algorithm is not set, it stays Bilinear; width, height and forceAspectRatio stay null.
	/// </summary>
	private readonly ScalingAlgorithm algorithm = ScalingAlgorithm.Bilinear;

	/// <inheritdoc />
	public override MediaTypes Inputs => inputs;
	/// <inheritdoc />
	public override string Filter => filter;
	/// <summary>
	/// Output width.
	/// </summary>
	[FilterProperty("w")]
	public string? Width { get => width; init => width = value; }
	/// <summary>
	/// Output height.
	/// </summary>
	[FilterProperty("h")]
	public string? Height { get => height; init => height = value; }
	/// <summary>
	/// Enables a specific output scale mode.
	/// </summary>
	[FilterProperty("force_original_aspect_ratio")]
	public ForceAspectRatio? ForceAspectRatio { get => forceAspectRatio; init => forceAspectRatio = value; }
	/// <summary>
	/// Scaling algoritm used.
	/// </summary>
	[FilterProperty("flags")]
	public ScalingAlgorithm Algorithm { get => algorithm; init => algorithm = value; }

	/// <inheritdoc />
	protected override bool PrintMembers(StringBuilder builder) {
		// The separator is added only when the base printed something, so the member list never
		// starts with a comma.
		if (base.PrintMembers(builder)) {
			builder.Append(", ");
		}
		builder.Append($"""Width = {Width}, """);
		builder.Append($"""Height = {Height}, """);
		// Only this member is quoted, so an unset value prints as ForceAspectRatio = "" rather
		// than ending in a blank.
		builder.Append($"""ForceAspectRatio = "{ForceAspectRatio}", """);
		builder.Append($"""Algorithm = {Algorithm}""");
		return true;
	}

	/// <inheritdoc />
	public override int GetHashCode() => (((((base.GetHashCode() * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(inputs)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(filter)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(width)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(height)) * -1521134295 + EqualityComparer<ForceAspectRatio?>.Default.GetHashCode(forceAspectRatio)) * -1521134295 + EqualityComparer<ScalingAlgorithm>.Default.GetHashCode(algorithm);
	/// <inheritdoc />
	public virtual bool Equals(ScaleFilter? other) => (object)this == other || (base.Equals(other) && EqualityComparer<MediaTypes>.Default.Equals(inputs, other.inputs) && EqualityComparer<string>.Default.Equals(filter, other.filter) && EqualityComparer<string?>.Default.Equals(width, other.width) && EqualityComparer<string?>.Default.Equals(height, other.height) && EqualityComparer<ForceAspectRatio?>.Default.Equals(forceAspectRatio, other.forceAspectRatio) && EqualityComparer<ScalingAlgorithm>.Default.Equals(algorithm, other.algorithm));
	/// <inheritdoc />
	protected ScaleFilter(ScaleFilter original) : base(original) {
		// A with expression calls this constructor, so the copy keeps every setting before the new
		// init values overwrite some of them.
		inputs = original.inputs;
		filter = original.filter;
		width = original.width;
		height = original.height;
		forceAspectRatio = original.forceAspectRatio;
		algorithm = original.algorithm;
	}
	/// <summary>
	/// Creates a scale filter with default settings.
	/// </summary>
	public ScaleFilter() {
	}
}
