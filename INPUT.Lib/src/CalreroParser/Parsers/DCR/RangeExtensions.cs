namespace INPUT.Lib.CalreroParser.Parsers.DCR;

internal static class RangeExtensions
{
    /// <summary>True when the range [start, end] lies inside [0, length].</summary>
    public static bool InRange(this long length, long start, long end) => start >= 0 && start <= end && end <= length;
}
