/*
 * Immutable time interval whose Start is never after its End, built either directly or from a
 * node's file timestamp plus its maximum duration; equality and hashing compare both endpoints.
 */
using System.Diagnostics.CodeAnalysis;
using INPUT.ViewModels.Nodes;
using INPUT.Lib.Extensions;
using INPUT.Properties;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public readonly struct DateRange : IEquatable<DateRange> {
    public DateRange(DateTime start, DateTime end) {
        // An End equal to Start is allowed and gives a zero Duration, while an End before Start
        // throws, so Duration is never negative.
        Start = end >= start
            ? start
            : throw new ArgumentException(Resources.Exception_Mapping_DateRangeArguments);
        End = end;
    }

    public DateTime Start { get; }

    public DateTime End { get; }

    public TimeSpan Duration => End - Start;

    public void Deconstruct(out DateTime start, out DateTime end) {
        start = Start;
        end = End;
    }

    /// <summary>
    /// Returns null when either the node's file time or its maximum duration is unavailable; a
    /// start of 10:00 with a duration of 90 seconds gives 10:00 to 10:01:30.
    /// </summary>
    public static DateRange? FromNode(BaseInputNode node, TimeZoneInfo timeZoneInfo) {
        if(node.NodeMetadata.GetFileDateTime(timeZoneInfo) is { } startTimeUtc
           && node.GetMaximumDuration() is { } duration) {
            return new DateRange(startTimeUtc, startTimeUtc + duration);
        }

        return null;
    }
    public static bool operator !=(DateRange left, DateRange right) => !(left == right);

    public static bool operator ==(DateRange left, DateRange right) => left.Equals(right);

    public override readonly int GetHashCode() => 
        EqualityComparer<DateTime>.Default.GetHashCode(Start) * -1521134295 + 
        EqualityComparer<DateTime>.Default.GetHashCode(End);

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => 
        obj is DateRange range && Equals(range);

    public readonly bool Equals(DateRange other) => 
        EqualityComparer<DateTime>.Default.Equals(Start, other.Start) && 
        EqualityComparer<DateTime>.Default.Equals(End, other.End);
}
