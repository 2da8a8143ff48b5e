/*
 * Holds container and stream metadata tags and fills them from a string dictionary. Each key is
 * matched, ignoring case, to a property by its own name or its [DataMember] name. A static lookup,
 * built by reflection when the type is initialised, sends both spellings to the same property. The
 * dictionary constructor converts each text value to the property's type with invariant culture
 * and skips keys it cannot match. Equality and hashing compare all eight tag properties ordinally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace INPUT.Lib.Models;

/// <summary>
/// Defines metadata property lists for media containers and streams.
/// </summary>
/// <remarks>
/// <para>
/// The metadata keys for each media container are defined here.
/// Interestingly, each media container will list capitalized or lower-cased variations of the same metadata tag.
/// </para>
/// </remarks>
[DataContract]
public class TagCollection : IEquatable<TagCollection>
{
    /// <summary>
    /// Parameterless constructor for Json.NET. It leaves every string tag null and MinorVersion 0.
    /// </summary>
    [JsonConstructor]
    public TagCollection()
    {
    }

    public TagCollection(IReadOnlyDictionary<string, string> tags)
    {
        // Keys that differ only in case set the same property, and whichever is enumerated last
        // wins.
        foreach(var (k, v) in tags)
        {
            // Unmatched keys such as "title" are ignored, not rejected.
            if(!Properties.TryGetValue(k, out var prop))
            {
                continue;
            }

            // For example, "minor_version" with "512" becomes the int 512. Text that cannot
            // convert to the property type, like "abc" for an int, throws.
            var value = Convert.ChangeType(v, prop.PropertyType, CultureInfo.InvariantCulture);
            prop.SetValue(this, value);
        }
    }

    /// <summary>
    /// Built once: each public property adds its own name, plus its [DataMember] name when one is
    /// given. MajorBrand is therefore found as "MajorBrand" or "major_brand", while Encoder, whose
    /// attribute has no name, is found only as "Encoder". Keys must stay unique ignoring case,
    /// because ToDictionary throws on a duplicate.
    /// </summary>
    private static Dictionary<string, PropertyInfo> Properties { get; } = typeof(TagCollection)
                                                                         .GetProperties().SelectMany(pi =>
                                                                          {
                                                                              List<(string, PropertyInfo)> p = new()
                                                                              {
                                                                                  (pi.Name, pi)
                                                                              };
                                                                              var a =
                                                                                 pi
                                                                                    .GetCustomAttribute<
                                                                                         DataMemberAttribute
                                                                                     >();
                                                                              if(a?.Name is not null)
                                                                                  p.Add((a.Name, pi));
                                                                              return p;
                                                                          })
                                                                         .ToDictionary(p => p.Item1, p => p.Item2, StringComparer.OrdinalIgnoreCase);

    [DataMember(Name = "major_brand")]
    public string MajorBrand { get; set; }

    [DataMember(Name = "minor_version")]
    public int MinorVersion { get; set; }

    [DataMember(Name = "compatible_brands")]
    public string CompatibleBrands { get; set; }

    [DataMember(Name = "creation_time")]
    public string CreationTime { get; set; }

    [DataMember]
    public string Encoder { get; set; }

    [DataMember]
    public string Language { get; set; }

    [DataMember(Name = "handler_name")]
    public string HandlerName { get; set; }

    /// <summary>
    /// Keyed only as "TimeCode", though the case-insensitive lookup also matches "timecode".
    /// </summary>
    [DataMember]
    public string TimeCode { get; set; }

    public bool Equals(TagCollection? other)
    {
        if(other == null)
            return false;

        if(ReferenceEquals(this, other))
            return true;

        // Comparison here is ordinal and case-sensitive, so the languages "eng" and "ENG" differ
        // even though keys are matched ignoring case.
        return string.Equals(MajorBrand, other.MajorBrand, StringComparison.Ordinal) &&
               MinorVersion == other.MinorVersion &&
               string.Equals(CompatibleBrands, other.CompatibleBrands, StringComparison.Ordinal) &&
               string.Equals(CreationTime, other.CreationTime, StringComparison.Ordinal) &&
               string.Equals(Encoder, other.Encoder, StringComparison.Ordinal) &&
               string.Equals(Language, other.Language, StringComparison.Ordinal) &&
               string.Equals(HandlerName, other.HandlerName, StringComparison.Ordinal) &&
               string.Equals(TimeCode, other.TimeCode, StringComparison.Ordinal);
    }

    public override bool Equals(object? obj)
    {
        if(obj == null)
            return false;

        if(ReferenceEquals(this, obj))
            return true;

        // Exact type check, so a subclass instance never equals a plain TagCollection.
        return obj.GetType() == GetType() && Equals((TagCollection)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Hashes the same eight properties Equals compares, counting null as 0, by multiplying
            // by 397 and XORing each value in turn.
            var hashCode = MajorBrand?.GetHashCode(StringComparison.Ordinal) ?? 0;
            hashCode = (hashCode * 397) ^ MinorVersion;
            hashCode = (hashCode * 397) ^ (CompatibleBrands?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 397) ^ (CreationTime?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 397) ^ (Encoder?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 397) ^ (Language?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 397) ^ (HandlerName?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 397) ^ (TimeCode?.GetHashCode(StringComparison.Ordinal) ?? 0);
            return hashCode;
        }
    }
}
