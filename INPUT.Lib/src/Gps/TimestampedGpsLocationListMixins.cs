/*
 * Finds the GPS fix in effect at a time, meaning the last entry whose timestamp is at or before
 * it, by binary search. The list must already be sorted in the comparer's order. The comparer
 * shifts UTC-kind timestamps into the requested zone, which defaults to UTC.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Gps;

using CommunityToolkit.Diagnostics;


using System;
using System.Collections.Generic;

public static class TimestampedGpsLocationListMixins
{
    /// <summary>
    /// Gets the last GPS entry recorded at or before the timestamp of the given frame.
    /// </summary>
    public static TimestampedGpsLocation? GetPreviousGpsFrame(this List<TimestampedGpsLocation> gpsEntries, Frame? frame, TimeZoneInfo? timeZoneInfo = null)
    {
        if (gpsEntries.Count == 0)
        {
            return null;
        }

        // A single entry is returned without looking at the frame, even when the frame is null.
        if (gpsEntries.Count == 1)
        {
            return gpsEntries[0];
        }

        if (frame is null)
        {
            return null;
        }
        
        return GetPreviousGpsFrame(gpsEntries, frame.Timestamp, timeZoneInfo);
    }

    /// <summary>
    /// Gets the last GPS entry recorded at or before the given timestamp.
    /// </summary>
    public static TimestampedGpsLocation? GetPreviousGpsFrame(this List<TimestampedGpsLocation> gpsEntries, DateTime? timestamp, TimeZoneInfo? timeZoneInfo = null)
    {
        if (gpsEntries.Count == 0)
        {
            return null;
        }

        var comparer = new TimestampedComparer(timeZoneInfo ?? TimeZoneInfo.Utc);
        
        if (timestamp.HasValue)
        {
            // Only the timestamp of this probe matters to the comparer; the zero arguments are not
            // compared.
            var searchValue = new TimestampedGpsLocation(0, 0, timestamp.Value);
            
            var entryIndex = gpsEntries.BinarySearch(searchValue, comparer);
            if (entryIndex < 0)
            {
                // A miss gives the complement of the insertion point, and stepping back one picks
                // the earlier entry. With entries at 10:00, 10:05 and 10:10, a search for 10:07
                // returns 10:05. A search for 09:00 gives 0 and returns the later 10:00 entry.
                entryIndex = ~entryIndex;
                if (entryIndex > 0)
                {
                    entryIndex -= 1;
                }
            }
            return gpsEntries[entryIndex];
        }
        
        return null;
    }
    
    private readonly struct TimestampedComparer(TimeZoneInfo timeZoneInfo) : IComparer<TimestampedGpsLocation>
    {
        public int Compare(TimestampedGpsLocation? x, TimestampedGpsLocation? y)
        {
            // Check by timestamp, if both are available
            if (x?.TimeStamp is { } xTimestamp && y?.TimeStamp is { } yTimestamp)
            {
                var xDateTime = xTimestamp;
                var yDateTime = yTimestamp;

                // Convert UTC values to the given time zone before comparing
                if (xDateTime.Kind == DateTimeKind.Utc || yDateTime.Kind == DateTimeKind.Utc)
                {
                    // Only UTC-kind values are converted; Local and Unspecified values are
                    // compared as they stand.
                    if (xDateTime.Kind == DateTimeKind.Utc) xDateTime = TimeZoneInfo.ConvertTimeFromUtc(xDateTime, timeZoneInfo);
                    if (yDateTime.Kind == DateTimeKind.Utc) yDateTime = TimeZoneInfo.ConvertTimeFromUtc(yDateTime, timeZoneInfo);
                }

                return DateTime.Compare(xDateTime, yDateTime);
            }

            // Fallback for nulls
            if (x?.TimeStamp is null && y?.TimeStamp is null) return 0;
            // Entries without a timestamp sort before those that have one.
            if (x?.TimeStamp is null) return -1;
            if (y?.TimeStamp is null) return 1;

            return 0;
        }
    }
}
