using System.Collections.Generic;
using System.Text;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Filters
{
	/// <summary>
	/// Input video feature to generate av-even test input for a filter
	/// </summary>
	/// <param name="Width">width of the video content</param>
	/// <param name="Height">height of the video content</param>
	public record SierpinskiVideoInput(int Width, int Height) : FilterSpecBase
	{
		/// <summary>
		/// Default values
		/// </summary>
		public SierpinskiVideoInput() : this(Width: 640, Height: 480) { }

		/// <summary>
		/// flags of media types being requested
		/// </summary>
		public override MediaTypes Inputs => MediaTypes.Video;

		/// <summary>
		/// ffmpeg filter name
		/// </summary>
		public override string Filter => "sierpinski";

		/// <summary>
		/// frame rate of the video being generated
		/// </summary>
		public Rational Rate { get; init; } = new Rational { Num = 25, Den = 1 };

		/// <summary>
		/// random seed number used by ffmpeg for generation of the test pattern
		/// </summary>
		public int? Seed { get; init; }

		/// <summary>
		/// iteration interval over which one additional iteration of the algorithm is computed
		/// </summary>
		public int? Jump { get; init; }

		/// <summary>
		/// video frame type
		/// </summary>
		public string Type { get; init; } = "carpet";

		/// <inheritdoc />
		protected override IEnumerable<string> Arguments()
		{
			yield return $"s={Width}x{Height}";
			yield return $"type={Type}";
			// Rate is written as a fraction, for example 25/1 for the default of 25 frames per
			// second.
			yield return $"rate={Rate.Num}/{Rate.Den}";

			// Seed and Jump are emitted only when set, so a null leaves the choice to ffmpeg's own
			// default instead of passing an empty value.
			if (Seed is { } seed)
				yield return $"seed={seed}";

			if (Jump is { } jump)
				yield return $"jump={jump}";
		}

		/// <inheritdoc />
		protected override bool PrintMembers(StringBuilder builder)
		{
			// The separator is added only when the base record printed something, so the output
			// never starts with a stray comma.
			if (base.PrintMembers(builder))
				builder.Append(", ");

			builder.Append("Width = ");
			builder.Append(Width.ToString());
			builder.Append(", Height = ");
			builder.Append(Height.ToString());
			builder.Append(", Rate = ");
			builder.Append(Rate.ToString());
			builder.Append(", Seed = ");
			// A null Seed or Jump prints as an empty string here, so the text still shows the
			// member name with nothing after the equals sign.
			builder.Append(Seed.ToString());
			builder.Append(", Jump = ");
			builder.Append(Jump.ToString());
			builder.Append(", Type = ");
			builder.Append(Type);

			return true;
		}
	}
}
