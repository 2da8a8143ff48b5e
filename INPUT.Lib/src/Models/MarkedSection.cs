/*
 * Marks a section of one stream, from a MarkInFrame to a mark-out Frame. The stream index is fixed
 * at construction. MarkIn and MarkOut are set afterwards and stay null until then. Equality and
 * hashing cover all three members.
 */
using INPUT.Lib.Models.Framing;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace INPUT.Lib.Models;

[JsonObject(MemberSerialization.OptIn)]
public class MarkedSection : IEquatable<MarkedSection>
{
    public MarkedSection(int streamIndex)
    {
        StreamIndex = streamIndex;
    }

    [JsonProperty(PropertyName = "MarkIn")]
    public MarkInFrame MarkIn { get; set; }

    [JsonProperty(PropertyName = "MarkOut")]
    public Frame MarkOut { get; set; }

    /// <summary>
    /// Has no setter, so the value comes only from the constructor's streamIndex argument.
    /// </summary>
    [JsonProperty(PropertyName = "StreamIndex")]
    public int StreamIndex { get; }

    /// <summary>
    /// Whether this section marks the given stream.
    /// </summary>
    public bool Includes(int streamIndex) => StreamIndex == streamIndex;

    public bool Equals(MarkedSection other)
    {
        // Compares MarkIn through MarkInFrame's value equality and MarkOut through Frame's. Two
        // nulls count as equal.
        return other != null
               && Equals(MarkIn, other.MarkIn)
               && Equals(MarkOut, other.MarkOut)
               && StreamIndex == other.StreamIndex;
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

        return Equals((MarkedSection)obj);
    }

    public override int GetHashCode()
    {
        // For example, a section on stream 2 with no marks set hashes to (0*397 ^ 0)*397 ^ 2 = 2.
        var hashCode = MarkIn?.GetHashCode() ?? 0;
        hashCode = (hashCode * 397) ^ (MarkOut?.GetHashCode() ?? 0);
        hashCode = (hashCode * 397) ^ StreamIndex;
        return hashCode;
    }
}
