/*
 * Records a mark-in point as a key frame, the marked frame and an integer distance, and serializes
 * these three members to JSON. Equality and hashing cover all three and defer to Frame's own
 * Equals and GetHashCode.
 */
using INPUT.Lib.Models.Framing;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace INPUT.Lib.Models;

[JsonObject(MemberSerialization.OptIn)]
public class MarkInFrame : IEquatable<MarkInFrame>
{
    /// <summary>
    /// Does no null checks, so either frame may be null. Equals and GetHashCode allow for that.
    /// </summary>
    public MarkInFrame(Frame keyFrame, Frame markedFrame, int distance)
    {
        KeyFrame = keyFrame;
        MarkedFrame = markedFrame;
        DistanceToTargetFrame = distance;
    }

    [JsonProperty(PropertyName = "KeyFrame")]
    public Frame KeyFrame { get; set; }

    [JsonProperty(PropertyName = "MarkedFrame")]
    public Frame MarkedFrame { get; set; }

    [JsonProperty(PropertyName = "DistanceToTargetFrame")]
    public int DistanceToTargetFrame { get; set; }

    public bool Equals(MarkInFrame other)
    {
        // The static Equals calls treat two null frames as equal, so marks with null frames and
        // the same distance are equal.
        return other != null
               && Equals(KeyFrame, other.KeyFrame)
               && Equals(MarkedFrame, other.MarkedFrame)
               && DistanceToTargetFrame == other.DistanceToTargetFrame;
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

        return Equals((MarkInFrame)obj);
    }

    public override int GetHashCode()
    {
        // For example, with both frames null and distance 5, the hash is (0*397 ^ 0)*397 ^ 5 = 5.
        var hashCode = KeyFrame?.GetHashCode() ?? 0;
        hashCode = (hashCode * 397) ^ (MarkedFrame?.GetHashCode() ?? 0);
        hashCode = (hashCode * 397) ^ DistanceToTargetFrame;
        return hashCode;
    }
}
