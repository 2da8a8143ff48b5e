/*
 * Holds the container-level metadata of a media file, filled by a data-contract serializer that
 * maps snake_case names such as nb_streams and bit_rate onto the properties. Equality compares
 * every field, strings ordinally and Tags through its own Equals. GetHashCode folds the same
 * fields, so equal instances hash alike.
 */
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace INPUT.Lib.Models;

[DataContract]
public class Format : IEquatable<Format>
{
    [DataMember]
    public string FileName { get; set; }

    /// <summary>
    /// Maps the serialized name nb_streams. Without a Name, a DataMember keeps the property name,
    /// as FileName, Duration and Size do.
    /// </summary>
    [DataMember(Name = "nb_streams")]
    public int NumberOfStreams { get; set; }

    [DataMember(Name = "nb_programs")]
    public int NumberOfPrograms { get; set; }

    [DataMember(Name = "format_name")]
    public string FormatName { get; set; }

    [DataMember(Name = "start_time")]
    public decimal? StartTime { get; set; }

    [DataMember]
    public double? Duration { get; set; }

    [DataMember]
    public long Size { get; set; }

    [DataMember(Name = "bit_rate")]
    public long BitRate { get; set; }

    [DataMember(Name = "probe_score")]
    public int ProbeScore { get; set; }

    [DataMember(Name = "tags")]
    public TagCollection Tags { get; set; }

    public bool Equals(Format other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Strings compare case-sensitively. Nullable StartTime and Duration count as equal when
        // both are null. The static Equals call treats two null Tags as equal and otherwise defers
        // to the Tags type's own Equals override.
        return string.Equals(FileName, other.FileName, StringComparison.Ordinal) &&
               NumberOfStreams == other.NumberOfStreams && NumberOfPrograms == other.NumberOfPrograms &&
               string.Equals(FormatName, other.FormatName, StringComparison.Ordinal) &&
               StartTime == other.StartTime && Duration == other.Duration && Size == other.Size &&
               BitRate == other.BitRate && ProbeScore == other.ProbeScore && Equals(Tags, other.Tags);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((Format)obj);
    }

    public override int GetHashCode()
    {
        // Null strings and Tags add 0. Each step multiplies the running value by 397 and XORs in
        // the next field, so the same values in different fields give different hashes.
        var hashCode = FileName?.GetHashCode(StringComparison.Ordinal) ?? 0;
        hashCode = hashCode * 397 ^ NumberOfStreams;
        hashCode = hashCode * 397 ^ NumberOfPrograms;
        hashCode = hashCode * 397 ^ (FormatName?.GetHashCode(StringComparison.Ordinal) ?? 0);
        // A nullable with no value hashes to 0, matching the null-equals-null rule in Equals.
        hashCode = hashCode * 397 ^ StartTime.GetHashCode();
        hashCode = hashCode * 397 ^ Duration.GetHashCode();
        hashCode = hashCode * 397 ^ Size.GetHashCode();
        hashCode = hashCode * 397 ^ BitRate.GetHashCode();
        hashCode = hashCode * 397 ^ ProbeScore;
        hashCode = hashCode * 397 ^ (Tags?.GetHashCode() ?? 0);
        return hashCode;
    }
}
