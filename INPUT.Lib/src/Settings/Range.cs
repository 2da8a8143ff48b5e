/*
 * A minimum and maximum pair, both required in JSON, that compares by value.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace INPUT.Lib.Settings;

[JsonObject(MemberSerialization.OptIn)]
public class Range(double min, double max)
{
    [JsonProperty(PropertyName = "Min")]
    [Required]
    public double Min { get; set; } = min;

    [JsonProperty(PropertyName = "Max")]
    [Required]
    public double Max { get; set; } = max;

    public bool Equals(Range? other)
    {
        // Math.Abs(diff) < double.Epsilon holds only for a difference of zero, so this is exact
        // equality; e.g. 0.1+0.2 and 0.3 compare unequal, and NaN never matches.
        return other is not null
               && Math.Abs(Min - other.Min) < double.Epsilon
               && Math.Abs(Max - other.Max) < double.Epsilon;
    }

    public override bool Equals(object? obj)
    {
        return obj is Range other && Equals(other);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (Min.GetHashCode() * 397) ^ Max.GetHashCode();
        }
    }
}
