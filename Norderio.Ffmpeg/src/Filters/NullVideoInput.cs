using System.Text;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Generates a synthetic video stream with an optional frame rate, size and duration.
/// </summary>
public record NullVideoInput : FilterSpecBase
{
   /// <summary>
   /// Width and Height have no FilterProperty of their own, so they reach the filter only through
   /// Size.
   /// </summary>
   private readonly Rational? _rate;

   /// <inheritdoc />
   protected override Type EqualityContract => typeof(NullVideoInput);

   /// <inheritdoc />
   public override string Filter => "ygrad";

   /// <inheritdoc />
   public override MediaTypes Inputs => MediaTypes.Video;

   /// <summary>
   /// The average frame rate of the video stream.
   /// </summary>
   [FilterProperty("rate")]
   public Rational? Rate
   {
      get => _rate;
      init => _rate = value;
   }

   /// <summary>
   /// The resolution formatted as width x height
   /// </summary>
   [FilterProperty("size")]
   public string? Size
   {
      get
      {
         // Size is derived only when both Width and Height are set; if either is null the whole
         // size property is omitted, so a lone width never produces a partial value such as
         // "640x".
         if (Width is { } width && Height is { } height)
         {
            // For example, Width 640 and Height 480 yield "640x480".
            return $"{width}x{height}";
         }

         return null;
      }
   }

   private readonly int? _width;

   /// <summary>
   /// The width of the video stream.
   /// </summary>
   public int? Width
   {
      get => _width;
      init => _width = value;
   }

   private readonly int? _height;

   /// <summary>
   /// The height of the video stream.
   /// </summary>
   public int? Height
   {
      get => _height;
      init => _height = value;
   }

   private readonly TimeSpan? _duration;

   /// <summary>
   /// The duration of the video stream.
   /// </summary>
   [FilterProperty("duration")]
   public TimeSpan? Duration
   {
      get => _duration;
      init => _duration = value;
   }

   /// <inheritdoc />
   protected override bool PrintMembers(StringBuilder builder)
   {
      // A separator is added only when the base class printed something, so the output never
      // begins with a stray comma.
      if (base.PrintMembers(builder))
      {
         builder.Append(", ");
      }

      builder.Append("Rate = ");
      builder.Append(Rate);

      builder.Append(", ");

      builder.Append("Size = ");
      // Size is printed alongside Width and Height even though it is derived from them, so the
      // text repeats that information.
      builder.Append(Size);

      builder.Append(", ");

      builder.Append("Width = ");
      builder.Append(Width);

      builder.Append(", ");

      builder.Append("Height = ");
      builder.Append(Height);

      builder.Append(", ");

      builder.Append("Duration = ");
      builder.Append(Duration);

      return true;
   }

   /// <inheritdoc />
   public override int GetHashCode()
   {
      // Size is left out of the hash because it depends only on Width and Height, which are
      // already included. Each step multiplies the running value by -1521134295 and adds the next
      // field's hash, so field order changes the result.
      return (((((((base.GetHashCode() * -1521134295) + EqualityComparer<Rational?>.Default.GetHashCode(Rate)) * -1521134295) + EqualityComparer<int?>.Default.GetHashCode(Width)) * -1521134295) + EqualityComparer<int?>.Default.GetHashCode(Height)) * -1521134295) + EqualityComparer<TimeSpan?>.Default.GetHashCode(Duration);
   }

   /// <inheritdoc />
   public virtual bool Equals(NullVideoInput? other)
   {
      // Equality compares the backing fields, not Size. Two instances with the same width and
      // height always match, and so do their derived sizes.
      return (object)this == other || (base.Equals(other) && EqualityComparer<Rational?>.Default.Equals(_rate, other._rate) && EqualityComparer<int?>.Default.Equals(_width, other._width) && EqualityComparer<int?>.Default.Equals(_height, other._height) && EqualityComparer<TimeSpan?>.Default.Equals(_duration, other._duration));
   }

   /// <inheritdoc />
   protected NullVideoInput(NullVideoInput original)
      : base(original)
   {
      _rate = original._rate;
      _width = original._width;
      _height = original._height;
      _duration = original._duration;
   }

   /// <summary>
   /// Creates a new instance.
   /// </summary>
   public NullVideoInput()
   {
   }
}
