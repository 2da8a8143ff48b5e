/*
 * Holds a line between two points with an optional physical length; it is serialized to JSON under
 * its property names and compared by value.
 */
using System;
using System.Windows;

using INPUT.Services;

using Newtonsoft.Json;

namespace INPUT.Models;

public class MeasuredLine : IEquatable<MeasuredLine>
{
    public MeasuredLine()
    {
        
    }
    public MeasuredLine(Point start, Point end, PhysicalSize length = null)
    {
        Start = start;
        End = end;
        Length = length;
    }
    [JsonProperty(nameof(Start))]
    public Point Start { get; set; }
    [JsonProperty(nameof(End))]
    public Point End { get; set; }
    [JsonProperty(nameof(Length))]
    public PhysicalSize Length { get; init; }
    public bool Equals(MeasuredLine other)
    {
        if (other is null) return false;
        if (ReferenceEquals(this, other)) return true;
        // Length is compared with the static Equals, so a null length on both sides counts as
        // equal.
        return Start.Equals(other.Start) && End.Equals(other.End) && Equals(Length, other.Length);
    }

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // The exact type check keeps a subclass instance from equalling a base instance.
        if (obj.GetType() != GetType()) return false;
        return Equals((MeasuredLine)obj);
    }

    public override int GetHashCode() => HashCode.Combine(Start, End, Length);
}
