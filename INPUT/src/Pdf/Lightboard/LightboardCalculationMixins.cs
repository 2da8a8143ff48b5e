/*
 * Extension methods that keep only calculations with a non-negative sampled duration, and find the
 * smallest unsampled duration, rounded to an int, over all entries but the last.
 */
namespace INPUT.Pdf.Lightboard;

using INPUT.Lightboard;

public static class LightboardCalculationMixins
{
    public static IEnumerable<LightboardCalculation> ValidSampled(this IEnumerable<LightboardCalculation> calculations)
    {
        return calculations.Where(x => x.SampledDuration >= 0);
    }

    public static int? MinimumUnsampled(this IReadOnlyList<LightboardCalculation> calculations)
    {
        ArgumentNullException.ThrowIfNull(calculations);

        // With fewer than two entries, null is returned because dropping the last would leave
        // none; for example, durations 12.4, 9.6 and 3 give Round(9.6) = 10.
        return calculations.Count >= 2
            // Leave out the last element, since it is a buffer.
            ? (int)Math.Round(calculations.Take(calculations.Count - 1).Min(x => x.UnsampledDuration))
            : null;
    }
}
