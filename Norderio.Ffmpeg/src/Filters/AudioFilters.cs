using System.Globalization;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Represents the <c>apad</c> filter which adds silence to the end of the
/// audio input.
/// </summary>
public record APadFilter : FilterSpecBase
{
   public override string Filter => "apad";
   public override MediaTypes Inputs => MediaTypes.Audio;

   private readonly TimeSpan? whole_Dur;
   /// <summary>
   /// Gets the pad duration, if set.
   /// </summary>
   [FilterProperty("whole_dur")]
   public TimeSpan? WholeDuration { get => whole_Dur; init => whole_Dur = value; }

   public APadFilter() { }
}

/// <summary>
/// Represents the <c>aresample</c> which resamples the input audio to match
/// the samplerate given.
/// </summary>
public record AResampleFilter : FilterSpecBase
{
   public override string Filter => "aresample";
   public override MediaTypes Inputs => MediaTypes.Audio;

   private readonly int rate;
   /// <summary>
   /// Gets the sample rate to resample to (defaults to 8,000). 
   /// </summary>
   public int Rate { get => rate; init => rate = value; }
   
   /// <summary>
   /// Rate is passed as a bare positional argument rather than through a FilterProperty attribute,
   /// unlike the other filters here.
   /// </summary>
   protected override IEnumerable<string> Arguments()
   {
      // Formatted with the invariant culture so the argument never picks up a culture-specific
      // digit form from the host locale; the transcoding tool's filter syntax expects plain ASCII
      // digits.
      yield return Rate.ToString(CultureInfo.InvariantCulture);
   }

   /// <summary>
   /// The 8,000 default is set here because a bare int field would otherwise start at 0, and an
   /// init with Rate overrides it.
   /// </summary>
   public AResampleFilter() => rate = 8000;
}

/// <summary>
/// Represents the <c>asetnsamples</c> filter which sets the number of
/// samples in each output audio frame.
/// </summary>
public record ASetNumberSamples : FilterSpecBase
{
   public override string Filter => "asetnsamples";
   public override MediaTypes Inputs => MediaTypes.Audio;

   /// <summary>
   /// Nullable so that an unset value can be told apart from an explicit zero.
   /// </summary>
   private readonly int? samples;
   /// <summary>
   /// Gets the number of samples per output frame, if set.
   /// </summary>
   [FilterProperty("nb_out_samples")]
   public int? Samples { get => samples; init => samples = value; }

   private readonly bool? pad;
   /// <summary>
   /// Gets whether to pad with silence if too few samples, if set.
   /// </summary>
   [FilterProperty("pad")]
   public bool? Pad { get => pad; init => pad = value; }

   public ASetNumberSamples() { }
}
