using System.Text;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Overlay one video on top of another
/// </summary>
public record OverlayFilter : FilterSpecBase
{
   /// <inheritdoc />
   protected override Type EqualityContract => typeof(OverlayFilter);

   /// <inheritdoc />
   public override string Filter => "overlay";

   /// <inheritdoc />
   public override MediaTypes Inputs => MediaTypes.Video;

   /// <summary>
   /// X and Y are kept as raw strings, so an expression as well as a number can be passed through.
   /// Null leaves the property unset.
   /// </summary>
   private readonly string? _x;

   /// <summary>
   /// X coordinate of the top left corner of the overlay
   /// </summary>
   [FilterProperty("x")]
   public string? X
   {
      get => _x;
      init => _x = value;
   }

   private readonly string? _y;

   /// <summary>
   /// Y coordinate of the top left corner of the overlay
   /// </summary>
   [FilterProperty("y")]
   public string? Y
   {
      get => _y;
      init => _y = value;
   }

   /// <inheritdoc />
   protected override bool PrintMembers(StringBuilder builder)
   {
      if (base.PrintMembers(builder))
      {
         builder.Append(", ");
      }

      builder.Append("X = ");
      builder.Append(X);

      builder.Append(", ");

      builder.Append("Y = ");
      builder.Append(Y);

      return true;
   }

   /// <inheritdoc />
   public override int GetHashCode()
   {
      // This combines the base hash with X and then Y using the same multiplier as Equals, so
      // equal instances always hash the same.
      return (((base.GetHashCode() * -1521134295) + EqualityComparer<string?>.Default.GetHashCode(X)) * -1521134295) + EqualityComparer<string?>.Default.GetHashCode(Y);
   }

   /// <inheritdoc />
   public virtual bool Equals(OverlayFilter? other)
   {
      // String equality here is ordinal and case-sensitive, so "W-w" and "w-w" count as different
      // settings.
      return (object)this == other || (base.Equals(other) && EqualityComparer<string?>.Default.Equals(_x, other._x) && EqualityComparer<string?>.Default.Equals(_y, other._y));
   }

   /// <inheritdoc />
   protected OverlayFilter(OverlayFilter original)
      : base(original)
   {
      // Copying both backing fields lets the record's with-expression produce an independent copy
      // that keeps the coordinates.
      _x = original._x;
      _y = original._y;
   }

   /// <summary>
   /// Creates a new instance.
   /// </summary>
   public OverlayFilter()
   {
   }
}
