/*
 * Derives per-frame lightboard readings, meaning which LEDs and rev lights start and end a frame's
 * lit run, and links each frame to the rows already parsed before it. Calculate is the entry
 * point. It fills the rev lights, which also sets the end LEDs as a side effect. It then fills the
 * gaps and interval lists against the last parsed row, and finally, for an invalid frame, replaces
 * values with -1 markers. LED positions run around a 54-LED rev and rev lights wrap on a cycle of
 * 9. The rolling-shutter helpers look separately at the pattern of skipped LEDs at each end of the
 * lit run.
 */
using INPUT.ViewModels.VfrLightboard;

namespace INPUT.Lightboard;

public static class CalculationExtensions
{
    /// <summary>
    /// Marker used for any value that could not be worked out, both in returned tuples and in the
    /// row properties written here.
    /// </summary>
    private const int InvalidValue = -1;

    /// <summary>
    /// Sets FirstRev and LastRev from the lit rev lights, treated as a cycle 1..9. Any shutter
    /// behaviour other than TopDown counts as moving towards the first light. It returns early with
    /// nothing set if no rev light is on. Calling CalculateFirstAndLastLeds also writes FirstLed
    /// and LastLed, and Calculate relies on that.
    /// </summary>
    public static void CalculateRevLights(this LightboardCalculation lightboardCalculation, VfrFrame frame,
        RollingShutterBehavior shutterBehavior)
    {
        var towardsFirst = shutterBehavior != RollingShutterBehavior.TopDown;

        var onBlocks = frame.RevLights.Where(static x => x.IsOn).OrderBy(static x => x.Index).ToList();

        if (onBlocks.Count == 0)
            return;

        var one = onBlocks[0].Index;
        var first = onBlocks[0].Index;
        var last = onBlocks[^1].Index;

        var firstAndLast = lightboardCalculation.CalculateFirstAndLastLeds();

        // One lit rev light while the LEDs wrap past the end of a rev means the run spans two
        // revs, so the other rev is taken as the wrapped neighbour. For example, light 9 when not
        // TopDown gives neighbour 10, which wraps to 1, so FirstRev is 9 and LastRev is 1.
        if (onBlocks.Count is 1 && firstAndLast)
        {
            var neighbor = one + (towardsFirst ? 1 : -1);

            var wrappedNeighbor = neighbor switch
            {
                < 1 => 9,
                > 9 => 1,
                _ => neighbor
            };

            one = wrappedNeighbor;

            if (towardsFirst)
            {
                lightboardCalculation.FirstRev = first;
                lightboardCalculation.LastRev = one;
            }
            else
            {
                lightboardCalculation.LastRev = first;
                lightboardCalculation.FirstRev = one;
            }
        }
        else
        {
            // Several lit rev lights without a wrapping LED run collapse both revs to one light.
            // If 1 and 9 are both lit, the light chosen is 1 when not TopDown and 9 when TopDown.
            if (onBlocks.Count > 1 && !firstAndLast)
            {
                var allRevLights = new HashSet<int>(onBlocks.Select(static x => x.Index));

                if (allRevLights.Contains(9) && allRevLights.Contains(1))
                {
                    var revLight = towardsFirst ? 1 : 9;
                    lightboardCalculation.LastRev = revLight;
                    lightboardCalculation.FirstRev = revLight;
                }
                else
                {
                    var lastRev = towardsFirst ? last : first;
                    lightboardCalculation.LastRev = lastRev;
                    lightboardCalculation.FirstRev = lastRev;
                }

                return;
            }

            // Only an exact pair of lights 1 and 9 matches here. With a wrapping run they map to
            // FirstRev 9 and LastRev 1.
            if (onBlocks.Count > 1 && firstAndLast && onBlocks.Select(static x => x.Index).SequenceEqual([1, 9]))
            {
                lightboardCalculation.FirstRev = last;
                lightboardCalculation.LastRev = first;
                return;
            }

            // On this path one still holds the lowest lit index, so FirstRev becomes the lowest
            // lit light and LastRev the highest.
            lightboardCalculation.FirstRev = first < one ? first : one;
            lightboardCalculation.LastRev = last > one ? last : one;
        }
    }

    /// <summary>
    /// Works out one frame's row from its lit LEDs and rev lights and the rows already worked out
    /// before it: the end LEDs and revs, the gaps to the previous frame, and for an invalid frame
    /// the -1 markers.
    /// </summary>
    public static void Calculate(this LightboardCalculation lightboardCalculation, VfrFrame frame,
        RollingShutterBehavior shutterBehavior, IReadOnlyList<LightboardCalculation> previousParsedRows,
        double timeSettingInMs)
    {
        lightboardCalculation.CalculateRevLights(frame, shutterBehavior);
        lightboardCalculation.CalculateFrameToFrameDiffs(previousParsedRows, timeSettingInMs);

        if (!lightboardCalculation.IsValid)
            lightboardCalculation.CalculateInvalidRowData(previousParsedRows);
    }

    /// <summary>
    /// Returns whether the lit run wraps past LED 54 back to LED 1. For a wrapping run, the ends
    /// come from the widest gap, reversed. For example, lit LEDs 2,3,50,51 have their widest gap
    /// between 3 and 50, giving FirstLed 50 and LastLed 3. Otherwise the ends are the first and
    /// last list entries. If no LED is on, the LED properties are left unchanged.
    /// </summary>
    public static bool CalculateFirstAndLastLeds(this LightboardCalculation lightboardCalculation)
    {
        var (first, last) = FindGap(lightboardCalculation.LedsOn, lightboardCalculation.RevLightsOn.Count > 1, out var lapped);

        if (first == InvalidValue && last == InvalidValue)
            return lapped;

        if (lapped)
        {
            lightboardCalculation.FirstLed = last;
            lightboardCalculation.LastLed = first;
        }
        else
        {
            lightboardCalculation.FirstLed = lightboardCalculation.LedsOn.First().Index;
            lightboardCalculation.LastLed = lightboardCalculation.LedsOn.Last().Index;
        }

        return lapped;
    }

    /// <summary>
    /// Measures every gap between neighbouring lit LEDs plus the gap that wraps from the last LED
    /// round to the first. The two sides of the widest gap are the ends of the run.
    /// </summary>
    private static (int First, int Last) FindGap(List<VfrLight> sortedLeds, bool hasMultipleRevs, out bool lapped)
    {
        if (sortedLeds.Count == 0)
        {
            lapped = false;
            return (InvalidValue, InvalidValue);
        }

        var diffs = new List<(int Diff, int LededAt, int PairedWithLed)>();
        var i = 0;

        while (i < sortedLeds.Count - 1)
        {
            diffs.Add((Math.Abs(sortedLeds[i].Index - sortedLeds[i + 1].Index), sortedLeds[i].Index,
                sortedLeds[i + 1].Index));

            i++;
        }

        // Wrap from last to first
        var first = sortedLeds[0].Index;
        var last = sortedLeds[^1].Index;
        // The wrap gap counts across a 54-LED rev. For lit LEDs 10,11,12 it is 10+54-12 = 52,
        // which is the widest gap, so the run does not wrap.
        diffs.Add((Math.Abs(first + 54 - last), first, last));

        // Find the largest gap that will mean the actual ends of the sequence
        var largestGap = diffs
            .OrderBy(static x => x.Diff)
            .Select(static x => (x.LededAt, x.PairedWithLed))
            .LastOrDefault(); // choose gap as the largest value

        if (largestGap.LededAt is 0 && largestGap.PairedWithLed is 0)
        {
            lapped = false;
            return (InvalidValue, InvalidValue);
        }

        // Because && binds before ||, the first clause stands on its own. With exactly two lit
        // LEDs, the neighbour entry and the wrap entry name the same pair, so that clause makes
        // lapped true whenever no more than one rev light is on. Otherwise, lapped is true when
        // the widest gap is not the wrap gap between the list's first and last LEDs.
        lapped = !hasMultipleRevs && diffs.Count == 2 && diffs.First().LededAt == diffs.Last().LededAt &&
                 diffs.First().PairedWithLed == diffs.Last().PairedWithLed ||
                 largestGap.LededAt != sortedLeds[0].Index || largestGap.PairedWithLed != sortedLeds.Last().Index;

        return (largestGap.LededAt, largestGap.PairedWithLed);
    }

    /// <summary>
    /// Returns the signed rev distance in LEDs, taking whichever direction round the 9-light cycle
    /// is at most 5 steps. For example, prev 8 and cur 2 give 11-8 = 3, so 162. Prev 2 and cur 8
    /// give a check of 6, so the backward value (-1-2)*54 = -162 is used. Equal revs give 0.
    /// </summary>
    public static int CalculateFirstToFirstRevDiff(int prevFrameRev, int curFrameRev)
    {
        var curRevToCompare = curFrameRev < prevFrameRev ? curFrameRev + 9 : curFrameRev;
        var wrappedBackRev = curFrameRev > prevFrameRev ? curFrameRev - 9 : curFrameRev;
        var wrappingCheck = curRevToCompare - prevFrameRev;

        var isCurrentCloser = Math.Abs(wrappingCheck) <= 5;

        // 54 = 1 rev of leds in this device
        return isCurrentCloser
            ? wrappingCheck * 54
            : (wrappedBackRev - prevFrameRev) * 54;
    }

    /// <summary>
    ///     Calculates the number of LEDs that were off between the last LED of one rev and
    ///     the first LED of the next rev, accounting for a non-zero rev distance.
    /// </summary>
    /// <param name="lastToFirstRevDiff">The rev distance between the last frame's last LED and this frame's first LED.</param>
    /// <param name="firstLed">The first LED that was on in the current frame.</param>
    /// <param name="lastLed">The last LED that was on in the previous frame.</param>
    /// <returns>The count of LEDs that were off in the inter-frame gap.</returns>
    public static int CalculateLastToFirstNumberLedsOff(int lastToFirstRevDiff, int firstLed, int lastLed) =>
        lastToFirstRevDiff != 0
            ? lastToFirstRevDiff + firstLed - lastLed - 1
            : firstLed - lastLed - 1;

    /// <summary>
    ///     Calculates the number of LEDs between the first LED of the current frame and
    ///     the first LED of the previous frame, accounting for a non-zero rev distance.
    /// </summary>
    /// <param name="firstToFirstRevDiff">The rev distance between the previous frame's first LED and this frame's first LED.</param>
    /// <param name="firstLed">The first LED that was on in the current frame.</param>
    /// <param name="previousFrameFirstLed">The first LED that was on in the previous frame.</param>
    /// <returns>The count of LEDs from previous frame first LED to current frame first LED.</returns>
    public static int CalculateFirstToFirstLeds(int firstToFirstRevDiff, int firstLed, int previousFrameFirstLed) =>
        firstToFirstRevDiff != 0
            ? firstToFirstRevDiff + firstLed - previousFrameFirstLed
            : firstLed - previousFrameFirstLed;

    /// <summary>
    /// Odd LED indices 1..17 form one row and even indices 2..18 the other. Only these 18 LEDs take
    /// part in shutter direction.
    /// </summary>
    private static HashSet<int> TopRow { get; } = [1, 3, 5, 7, 9, 11, 13, 15, 17];
    private static HashSet<int> BottomRow { get; } = [2, 4, 6, 8, 10, 12, 14, 16, 18];
    
    /// <summary>
    /// Returns Indeterminate when neither end LED is in either row. It refreshes FirstLed and
    /// LastLed first, because those ends are what is checked.
    /// </summary>
    public static RollingShutterBehavior CalculateRollingShutterDirectionForFrame(this LightboardCalculation lc)
    {
        var wraps = lc.CalculateFirstAndLastLeds();

        if (!TopRow.Contains(lc.FirstLed) && !TopRow.Contains(lc.LastLed) &&
            !BottomRow.Contains(lc.FirstLed) && !BottomRow.Contains(lc.LastLed))
            return RollingShutterBehavior.Indeterminate;

        return CalculateShutterDirection(lc);
    }
    
    /// <summary>
    /// Each end whose skipped LEDs all fall in one row casts a vote. A skipped run at the start in
    /// the top row counts for bottom-up, and at the end it counts for top-down, and the reverse
    /// holds for the bottom row. For example, LedsOn 1,3,5,6 miss 2 and 4 at the start, which are
    /// all bottom row, so the result is TopDown. A tie or no votes gives Indeterminate.
    /// </summary>
    public static RollingShutterBehavior CalculateShutterDirection(LightboardCalculation lc)
    {
        var (missedStart, missedLast) = FindMissingLeds(lc);

        var top = 0;
        var bottom = 0;

        if (missedStart.Count > 0 && missedStart.All(TopRow.Contains))
            bottom++;

        if (missedStart.Count > 0 && missedStart.All(BottomRow.Contains))
            top++;

        if (missedLast.Count > 0 && missedLast.All(TopRow.Contains))
            top++;

        if (missedLast.Count > 0 && missedLast.All(BottomRow.Contains))
            bottom++;

        return (top - bottom) switch
        {
            > 0 => RollingShutterBehavior.TopDown,
            < 0 => RollingShutterBehavior.BottomUp,
            _ => RollingShutterBehavior.Indeterminate
        };
    }

    public static FoundLedInfo FindMissingLeds(LightboardCalculation lc)
    {
        var missedStart = FindMissedStartingSequence(lc);
        var missedEnd = FindMissingEndingSequence(lc);

        return new FoundLedInfo(missedStart, missedEnd);
    }

    public record FoundLedInfo(
        IReadOnlyList<int> MissedStartingSequence,
        IReadOnlyList<int> MissedEndingSequence);

    /// <summary>
    /// Walks back from the end of LedsOn while each entry is not one above the entry before it. For
    /// each such entry it records the index just below. For example, 10,11,12,14,16 give 15 and 13.
    /// </summary>
    private static List<int> FindMissingEndingSequence(LightboardCalculation lc)
    {
        var lcEndingSequence = new List<int>();

        var index = lc.LedsOn.Count - 1;

        while (index > 0 && lc.LedsOn[index - 1].Index != lc.LedsOn[index].Index - 1)
        {
            lcEndingSequence.Add(lc.LedsOn[index].Index - 1);
            index--;
        }

        return lcEndingSequence;
    }

    /// <summary>
    /// Walks forward from the start of LedsOn while each entry is not one below the entry after it.
    /// For each such entry it records the index just above. An empty or single-entry list gives no
    /// indices.
    /// </summary>
    private static List<int> FindMissedStartingSequence(LightboardCalculation lc)
    {
        var lcStartingSequence = new List<int>();

        var index = 0;

        while (index < lc.LedsOn.Count - 1 && lc.LedsOn[index].Index != lc.LedsOn[index + 1].Index - 1)
        {
            lcStartingSequence.Add(lc.LedsOn[index].Index + 1);
            index++;
        }

        return lcStartingSequence;
    }

    /// <summary>
    /// Marks this row and the previous row's outgoing timings as unknown. The first row has no
    /// previous row, so it is left unchanged.
    /// </summary>
    public static void CalculateInvalidRowData(this LightboardCalculation lightboardCalculation,
        IReadOnlyList<LightboardCalculation> previousParsedRows)
    {
        var previousFrame = previousParsedRows.LastOrDefault();

        if (previousFrame is null)
            return;

        previousFrame.UnsampledDuration = InvalidValue;
        previousFrame.TimeToNextFrame = InvalidValue;

        // The interval list gets one -1 more than the previous row has, keeping the same length
        // that CalculateFrameToFrameDiffs would build.
        List<int> list = [InvalidValue];

        foreach (var _ in previousFrame.IntervalCalculations)
            list.Add(InvalidValue);

        lightboardCalculation.IntervalCalculations = list;

        lightboardCalculation.UnsampledDuration = InvalidValue;
        // Zero ends mean nothing was found for them, so they become -1. Non-zero ends are kept.
        lightboardCalculation.FirstLed = lightboardCalculation.FirstLed == 0
            ? InvalidValue
            : lightboardCalculation.FirstLed;
        lightboardCalculation.LastLed = lightboardCalculation.LastLed == 0
            ? InvalidValue
            : lightboardCalculation.LastLed;

        lightboardCalculation.FirstRev = lightboardCalculation.FirstRev == 0
            ? InvalidValue
            : lightboardCalculation.FirstRev;
        lightboardCalculation.LastRev = lightboardCalculation.LastRev == 0
            ? InvalidValue
            : lightboardCalculation.LastRev;

        lightboardCalculation.TimeToNextFrame = InvalidValue;
    }

    /// <summary>
    /// Links this row to the last parsed row: rev and LED distances, the off-LED gap, and the
    /// previous row's durations. Each off LED costs timeSettingInMs. It does nothing for the first
    /// row.
    /// </summary>
    public static void CalculateFrameToFrameDiffs(this LightboardCalculation lightboardCalculation,
        IReadOnlyList<LightboardCalculation> previousParsedRows,
        double timeSettingInMs)
    {
        var previousFrame = previousParsedRows.LastOrDefault();

        if (previousFrame is null)
            return;

        if (!previousFrame.IsValid)
        {
            // With an invalid previous row, the row before it is used instead. This needs at least
            // three rows already parsed.
            if (previousParsedRows.Count < 3)
                return;

            HandlePreviousRowBeingInvalid(previousParsedRows, lightboardCalculation, previousFrame, timeSettingInMs);
            return;
        }

        lightboardCalculation.FirstToFirstRevDiff =
            CalculateFirstToFirstRevDiff(previousFrame.FirstRev, lightboardCalculation.FirstRev);
        // Uses FirstLed and FirstRev, which must already be set by CalculateRevLights.
        lightboardCalculation.FirstToFirstNumLeds = CalculateFirstToFirstLeds(
            lightboardCalculation.FirstToFirstRevDiff, lightboardCalculation.FirstLed, previousFrame.FirstLed);
        lightboardCalculation.LastToFirstRevDiff =
            CalculateFirstToFirstRevDiff(previousFrame.LastRev, lightboardCalculation.FirstRev);
        lightboardCalculation.UnsampledLeds = CalculateLastToFirstNumberLedsOff(
            lightboardCalculation.LastToFirstRevDiff, lightboardCalculation.FirstLed, previousFrame.LastLed);
        previousFrame.UnsampledDuration = lightboardCalculation.UnsampledLeds * timeSettingInMs;

        previousFrame.TimeToNextFrame = previousFrame.UnsampledDuration + previousFrame.SampledDuration;

        // When the previous row has no intervals, the list is only the previous NextFrameInterval.
        lightboardCalculation.IntervalCalculations =
            new List<int>(previousFrame.IntervalCalculations.Count) { previousFrame.NextFrameInterval };

        if (previousFrame.IntervalCalculations.Count <= 0)
            return;

        var nextFrameInterval = previousFrame.NextFrameInterval;

        // Shifts the previous row's intervals by one frame. For example, NextFrameInterval 5 and
        // previous [5, 11] give [5, 10, 16]. If this row is invalid, every entry after the first
        // is -1.
        var offsetNextFrameInterval = new int[previousFrame.IntervalCalculations.Count + 1];

        offsetNextFrameInterval[0] = nextFrameInterval;

        var i = 0;

        while (i < previousFrame.IntervalCalculations.Count)
        {
            offsetNextFrameInterval[i + 1] = lightboardCalculation.IsValid
                ? nextFrameInterval + previousFrame.IntervalCalculations[i]
                : InvalidValue;
            i++;
        }

        lightboardCalculation.IntervalCalculations = offsetNextFrameInterval;
    }

    /// <summary>
    /// Skips the invalid previous row by measuring from the row two back to this one, storing the
    /// off-LED time on the older row.
    /// </summary>
    private static void HandlePreviousRowBeingInvalid(IReadOnlyList<LightboardCalculation> previousParsedRows,
        LightboardCalculation lightboardCalculation, LightboardCalculation prevRow, double timeSettingInMs)
    {
        var twoFramesBack = previousParsedRows[^2];

        var lastToFirstRevDiff = CalculateFirstToFirstRevDiff(twoFramesBack.LastRev, lightboardCalculation.FirstRev);

        var twoFrameLastLedIntervalCalcFromPrevFrame =
            CalculateLastToFirstNumberLedsOff(lastToFirstRevDiff, lightboardCalculation.FirstLed, twoFramesBack.LastLed);

        twoFramesBack.TimeToTwoFramesLater = twoFrameLastLedIntervalCalcFromPrevFrame * timeSettingInMs;

        // Builds the list as half of TwoFrameInterval using integer division (11 gives 5), then
        // TwoFrameInterval itself, then TwoFrameInterval added to each of the older row's
        // intervals.
        var twoFrameFramesIntervalCalcs =
            new List<int>(prevRow.IntervalCalculations.Count)
                { twoFramesBack.TwoFrameInterval / 2, twoFramesBack.TwoFrameInterval };

        foreach (var val in twoFramesBack.IntervalCalculations)
            twoFrameFramesIntervalCalcs.Add(twoFramesBack.TwoFrameInterval + val);

        lightboardCalculation.IntervalCalculations = twoFrameFramesIntervalCalcs;

        // Zero ends become -1, the same way CalculateInvalidRowData treats them.
        lightboardCalculation.FirstLed = lightboardCalculation.FirstLed == 0 ? InvalidValue : lightboardCalculation.FirstLed;
        lightboardCalculation.LastLed = lightboardCalculation.LastLed == 0 ? InvalidValue : lightboardCalculation.LastLed;
    }
}
