using System.Globalization;
using System.Numerics;
using System.Text.RegularExpressions;

namespace INPUT.Lib.Utilities;

public partial class NaturalStringComparer : IComparer<string>
{
    [GeneratedRegex(@"(\d+)")]
    private static partial Regex Parts();

    /// <summary>
    /// Compares names so that digit runs sort by numeric value, e.g. "file2" before "file10", while
    /// other text compares ordinally.
    /// </summary>
    public int Compare(string? x, string? y)
    {
        // Splitting with a capturing group keeps the digit runs, so odd indices hold numbers and
        // even indices hold the text between them. Null compares as the empty string.
        string[] leftParts = Parts().Split(x ?? "");
        string[] rightParts = Parts().Split(y ?? "");

        // Loop through the two parts
        // Try to find common parts

        for (int i = 0; i < leftParts.Length && i < rightParts.Length; i++)
        {
            if (i % 2 == 0)
            {
                // Split parts at even indices are never numerals, so
                // this case indicates a string section
                int strCompare = string.Compare(leftParts[i], rightParts[i], StringComparison.Ordinal);
                if (strCompare != 0)
                {
                    return strCompare;
                }
            }
            else
            {
                // The string index indicates a numeral so do a numeric comparison
                int numCompare = BigInteger.Parse(leftParts[i], CultureInfo.InvariantCulture).CompareTo(BigInteger.Parse(rightParts[i], CultureInfo.InvariantCulture));
                if (numCompare != 0)
                {
                    return numCompare;
                }
            }
        }
        // When all shared parts are equal, the string with more parts sorts first.
        if (leftParts.Length > rightParts.Length)
        {
            return -1;
        }
        return rightParts.Length > leftParts.Length ? 1 : 0;
    }
}
