using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Convert input audio to a video output, displaying the audio power spectrum.
/// </summary>
/// <seealso href="https://ffmpeg.org/ffmpeg-filters.html#showspectrum"/>
public abstract record ShowSpectrumFilterBase : FilterSpecBase {
	/// <inheritdoc/>
	protected override Type EqualityContract => typeof(ShowSpectrumFilterBase);
	private readonly MediaTypes _inputs = MediaTypes.Audio;
	/// <inheritdoc/>
	public override MediaTypes Inputs => _inputs;
	private readonly MediaTypes _outputs = MediaTypes.Video;
	/// <inheritdoc/>
	public override MediaTypes Outputs => _outputs;

	/// <summary>
	/// Specifies the output video size.
	/// </summary>
	[FilterProperty("size")]
	public Norderio.Ffmpeg.Models.Size? Size { get; init; }

	/// <summary>
	/// Specifies the rendering mode.
	/// </summary>
	[FilterProperty("mode")]
	public SpectrumMode? Mode { get; init; }

	/// <summary>
	/// How the energy in each FFT bucket is scaled for display.
	/// </summary>
	[FilterProperty("scale")]
	public SpectrumScale? ColorIntensityScale { get; init; } = SpectrumScale.CubicRoot;

	/// <summary>
	/// How the frequencies are scaled.
	/// </summary>
	[FilterProperty("fscale")]
	public SpectrumFrequencyScale? FrequencyScale { get; init; }

	/// <summary>
	/// Window function.
	/// </summary>
	[FilterProperty("win_func")]
	public SpectrumWindowFunction? WindowFunction { get; init; }

	/// <summary>
	/// Color scheme to use.
	/// </summary>
	[FilterProperty("color")]
	public SpectrumColorScheme? ColorScheme { get; init; } = SpectrumColorScheme.Intensity;

	/// <summary>
	/// Saturation modifier for displayed colors.
	/// </summary>
	[FilterProperty("saturation")]
	public double? Saturation { get; init; }

	/// <summary>
	/// Display legend.
	/// </summary>
	[FilterProperty("legend")]
	public bool? ShowLegend { get; init; }

	/// <inheritdoc/>
	public override string ToString() {
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append(nameof(ShowSpectrumPicFilter));
		stringBuilder.Append(" { ");
		// The space before '}' is added only when some members were printed. This gives "{ }" for
		// an empty record and "{ a = 1 }" otherwise.
		if (PrintMembers(stringBuilder)) {
			stringBuilder.Append(' ');
		}
		stringBuilder.Append('}');
		return stringBuilder.ToString();
	}

	/// <inheritdoc/>
	protected override bool PrintMembers(System.Text.StringBuilder builder) {
		// ", " is added only when the base printed at least one member, so the output never starts
		// with a stray separator.
		bool flag = base.PrintMembers(builder);
		if (flag) {
			builder.Append(", ");
		}
		builder.Append("Size = ");
		// ToString on a null Nullable returns an empty string, so an unset option prints as "Size
		// = " with nothing after it.
		builder.Append(Size.ToString());
		builder.Append(", Mode = ");
		builder.Append(Mode.ToString());
		builder.Append(", ColorIntensityScale = ");
		builder.Append(ColorIntensityScale.ToString());
		builder.Append(", FrequencyScale = ");
		builder.Append(FrequencyScale.ToString());
		builder.Append(", WindowFunction = ");
		builder.Append(WindowFunction.ToString());
		builder.Append(", ColorScheme = ");
		builder.Append(ColorScheme.ToString());
		builder.Append(", Saturation = ");
		builder.Append(Saturation.ToString());
		builder.Append(", ShowLegend = ");
		builder.Append(ShowLegend.ToString());
		// Always returns true because this method always prints members. ToString relies on that
		// result to add the space before the closing brace.
		return true;
	}

	/// <inheritdoc/>
	public override int GetHashCode() {
		// Folds every member that Equals compares into the hash, using the same multiply-then-add
		// step with -1521134295 at each stage. A member added to Equals must also be added here,
		// or equal records could hash differently.
		return (((((((((base.GetHashCode() * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(_inputs)) * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(_outputs)) * -1521134295 + EqualityComparer<System.Nullable<Norderio.Ffmpeg.Models.Size>>.Default.GetHashCode(Size)) * -1521134295 + EqualityComparer<System.Nullable<SpectrumMode>>.Default.GetHashCode(Mode)) * -1521134295 + EqualityComparer<System.Nullable<SpectrumScale>>.Default.GetHashCode(ColorIntensityScale)) * -1521134295 + EqualityComparer<System.Nullable<SpectrumFrequencyScale>>.Default.GetHashCode(FrequencyScale)) * -1521134295 + EqualityComparer<System.Nullable<SpectrumWindowFunction>>.Default.GetHashCode(WindowFunction)) * -1521134295 + EqualityComparer<System.Nullable<SpectrumColorScheme>>.Default.GetHashCode(ColorScheme)) * -1521134295 + EqualityComparer<System.Nullable<double>>.Default.GetHashCode(Saturation)) * -1521134295 + EqualityComparer<System.Nullable<bool>>.Default.GetHashCode(ShowLegend);
	}

	/// <inheritdoc/>
	public virtual bool Equals(ShowSpectrumFilterBase? other) {
		if ((object)this == other) {
			return true;
		}
		// base.Equals returns false for null and compares EqualityContract, so records of
		// different concrete types never compare equal. Because && short-circuits, the reads of
		// other's members below only happen after that check has passed.
		if (base.Equals(other)
			&& EqualityComparer<MediaTypes>.Default.Equals(_inputs, other._inputs)
			&& EqualityComparer<MediaTypes>.Default.Equals(_outputs, other._outputs)
			&& EqualityComparer<System.Nullable<Norderio.Ffmpeg.Models.Size>>.Default.Equals(Size, other.Size)
			&& EqualityComparer<System.Nullable<SpectrumMode>>.Default.Equals(Mode, other.Mode)
			&& EqualityComparer<System.Nullable<SpectrumScale>>.Default.Equals(ColorIntensityScale, other.ColorIntensityScale)
			&& EqualityComparer<System.Nullable<SpectrumFrequencyScale>>.Default.Equals(FrequencyScale, other.FrequencyScale)
			&& EqualityComparer<System.Nullable<SpectrumWindowFunction>>.Default.Equals(WindowFunction, other.WindowFunction)
			&& EqualityComparer<System.Nullable<SpectrumColorScheme>>.Default.Equals(ColorScheme, other.ColorScheme)
			&& EqualityComparer<System.Nullable<double>>.Default.Equals(Saturation, other.Saturation)) {
			return EqualityComparer<System.Nullable<bool>>.Default.Equals(ShowLegend, other.ShowLegend);
		}
		return false;
	}

	/// <inheritdoc/>
	protected ShowSpectrumFilterBase(ShowSpectrumFilterBase original)
		: base(original) {
		// This is the copy constructor that `with` expressions use. Any new field or property must
		// be copied here, or copies will silently go back to the default value.
		_inputs = original._inputs;
		_outputs = original._outputs;
		Size = original.Size;
		Mode = original.Mode;
		ColorIntensityScale = original.ColorIntensityScale;
		FrequencyScale = original.FrequencyScale;
		WindowFunction = original.WindowFunction;
		ColorScheme = original.ColorScheme;
		Saturation = original.Saturation;
		ShowLegend = original.ShowLegend;
	}

	/// <inheritdoc/>
	protected ShowSpectrumFilterBase()
		: base() {
		// These are the same values as the field initializers, so both paths leave the inputs as
		// audio and the outputs as video.
		_inputs = MediaTypes.Audio;
		_outputs = MediaTypes.Video;
	}

	/// <summary>
	/// The rendering mode.
	/// </summary>
	public enum SpectrumMode {
		/// <summary>all channels are displayed in the same row</summary>
		[Description("combined")]
		Combined,

		/// <summary>all channels are displayed in separate rows</summary>
		[Description("separate")]
		Separate,
	}

	/// <summary>
	/// The scaling mode of the ouput energy of each FFT bucket.
	/// </summary>
	public enum SpectrumScale {
		/// <remarks>Linear scale</remarks>
		[Description("lin")]
		Linear,

		/// <remarks>Square root</remarks>
		[Description("sqrt")]
		SquareRoot,

		/// <remarks>Cubic root</remarks>
		[Description("cbrt")]
		CubicRoot,

		/// <remarks>Logarithmic scale</remarks>
		[Description("log")]
		Logarithmic,
	}

	/// <summary>
	/// Specifies the color scheme.
	/// </summary>
	public enum SpectrumColorScheme {
		/// <remarks>Map according to channels.</remarks>
		[Description("channel")]
		Channel,

		/// <remarks>Map according to color intensities.</remarks>
		[Description("intensity")]
		Intensity,

		/// <remarks>Map to rainbow colors.</remarks>
		[Description("rainbow")]
		Rainbow,
	}

	/// <summary>
	/// The frequency scaling method for the X axis.
	/// </summary>
	public enum SpectrumFrequencyScale {
		/// <remarks>linear, default</remarks>
		[Description("lin")]
		Linear,

		/// <remarks>logarithmic</remarks>
		[Description("log")]
		Logarithmic,
	}

	/// <summary>
	/// Specifies the window function to use before FFT.
	/// </summary>
	public enum SpectrumWindowFunction {
		/// <remarks>Hann</remarks>
		[Description("hann")]
		Hann,

		/// <remarks>Hamming</remarks>
		[Description("hamming")]
		Hamming,

		/// <remarks>Blackman</remarks>
		[Description("blackman")]
		Blackman,
	}
}

/// <summary>
/// Convert input audio to an image output, displaying the audio power spectrum over the entire duration of the audio.
/// </summary>
/// <seealso href="https://ffmpeg.org/ffmpeg-filters.html#showspectrumpic"/>
public record ShowSpectrumPicFilter : ShowSpectrumFilterBase {
	/// <inheritdoc/>
	protected override Type EqualityContract => typeof(ShowSpectrumPicFilter);

	private readonly string _filter = "showspectrumpic";
	/// <inheritdoc/>
	public override string Filter => _filter;

	/// <inheritdoc/>
	public override string ToString() {
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append(nameof(ShowSpectrumPicFilter));
		stringBuilder.Append(" { ");
		if (PrintMembers(stringBuilder)) {
			stringBuilder.Append(' ');
		}
		stringBuilder.Append('}');
		return stringBuilder.ToString();
	}

	/// <inheritdoc/>
	protected override bool PrintMembers(System.Text.StringBuilder builder) {
		// Prints only the base members. _filter takes part in equality and hashing but does not
		// appear in the text output.
		return base.PrintMembers(builder);
	}

	/// <inheritdoc/>
	public override int GetHashCode() {
		// Combines with the base hash the same way Equals combines with base.Equals, so the two
		// stay in step.
		return base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_filter);
	}

	/// <inheritdoc/>
	public virtual bool Equals(ShowSpectrumPicFilter? other) {
		if ((object)this == other) {
			return true;
		}
		if (base.Equals(other)) {
			return EqualityComparer<string>.Default.Equals(_filter, other._filter);
		}
		return false;
	}

	/// <inheritdoc/>
	protected ShowSpectrumPicFilter(ShowSpectrumPicFilter original)
		: base(original) {
		// Copies the filter name rather than resetting it, so a copy keeps whatever name the
		// original held.
		_filter = original._filter;
	}

	/// <inheritdoc/>
	public ShowSpectrumPicFilter()
		: base() {
		// Repeats the field initializer, so the name is "showspectrumpic" whichever path sets it.
		_filter = "showspectrumpic";
	}
}

/// <summary>
/// Convert input audio to a video output, displaying the audio power spectrum.
/// </summary>
/// <seealso href="https://ffmpeg.org/ffmpeg-filters.html#showspectrum"/>
public record ShowSpectrumFilter : ShowSpectrumFilterBase {
	/// <inheritdoc/>
	protected override Type EqualityContract => typeof(ShowSpectrumFilter);

	/// <summary>
	/// Has no initializer. The public constructor and the copy constructor are the only places it
	/// gets set.
	/// </summary>
	private readonly string _filter;
	/// <inheritdoc/>
	public override string Filter => _filter;

	/// <summary>
	/// Specifies window slide direction.
	/// </summary>
	[FilterProperty("slide")]
	public SpectrumSlide? Slide { get; set; } = SpectrumSlide.Scroll;

	/// <inheritdoc/>
	protected override bool PrintMembers(System.Text.StringBuilder builder) {
		bool flag = base.PrintMembers(builder);
		if (flag) {
			builder.Append(", ");
		}
		builder.Append(nameof(Slide));
		builder.Append(" = ");
		builder.Append(Slide.ToString());
		return true;
	}

	/// <inheritdoc/>
	public override int GetHashCode() {
		// Slide has a public setter, so changing it after the record has been placed in a hash set
		// or used as a dictionary key changes its hash code.
		return (base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_filter)) * -1521134295 + EqualityComparer<System.Nullable<SpectrumSlide>>.Default.GetHashCode(Slide);
	}

	/// <inheritdoc/>
	public virtual bool Equals(ShowSpectrumFilter? other) {
		if ((object)this == other) {
			return true;
		}
		// _filter is compared even though every instance of this type sets it to "showspectrum".
		// This keeps equality consistent with GetHashCode, which also includes it.
		if (base.Equals(other) && EqualityComparer<string>.Default.Equals(_filter, other._filter)) {
			return EqualityComparer<System.Nullable<SpectrumSlide>>.Default.Equals(Slide, other.Slide);
		}
		return false;
	}

	/// <inheritdoc/>
	protected ShowSpectrumFilter(ShowSpectrumFilter original)
		: base(original) {
		_filter = original._filter;
		// Slide is copied like the base members, so `with` copies keep the slide direction unless
		// it is overridden.
		Slide = original.Slide;
	}

	/// <inheritdoc/>
	public ShowSpectrumFilter()
		: base() {
		// This constructor is the only place that chooses the name for new instances.
		_filter = "showspectrum";
	}

	/// <summary>
	/// Specifies window slide direction.
	/// </summary>
	public enum SpectrumSlide {
		/// <remarks>Replace</remarks>
		[Description("replace")]
		Replace,

		/// <remarks>Scroll</remarks>
		[Description("scroll")]
		Scroll,

		/// <remarks>Full frame</remarks>
		[Description("fullframe")]
		FullFrame,
	}
}
