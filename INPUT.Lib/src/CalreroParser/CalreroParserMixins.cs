/*
 * Turns parsed segments into Frame sequences and estimates frame rates from frame timestamps.
 * GetTiming is shared by all of these: it skips partial frames and yields each frame's timestamp,
 * or, when forced, the last timestamp seen. Frame building pairs the non-partial frames with
 * GetTiming's output. The uniqueness check and the rate estimate both use the forced timing.
 */
using System.ComponentModel;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using static INPUT.Lib.CalreroParser.CalreroParseResult;

namespace INPUT.Lib.CalreroParser
{
    public static class CalreroParserMixins
    {
        public static IEnumerable<Frame> GetAllFrames(this CalreroParseResult result)
        {
            ArgumentNullException.ThrowIfNull(result);
            // The index passed on is the segment's position in the whole ParsedSegments list,
            // audio included. So a video segment that follows one audio segment gets stream index
            // 1.
            return result.ParsedSegments.SelectMany((segment, index) =>
                segment.SegmentType == CalreroParsedSegmentType.Video
                    ? GetAllFrames(segment, index)
                    : Array.Empty<Frame>());
        }
        public static IEnumerable<Frame> GetAllFrames(this CalreroParsedSegment segment, int streamIndex)
        {
            var frames = segment?.Frames;
            if (frames is null || frames.Count == 0)
            {
                return Array.Empty<Frame>();
            }

            // Frame indexes count up from zero over the kept frames as the sequence is enumerated.
            var index = 0;
            // Both this filter and GetTiming drop partial frames, so Zip pairs each kept frame
            // with its own timestamp.
            return frames.Where(x => !x.IsPartial)
                .Zip(GetTiming(frames), (frame, timestamp) => new Frame(index++, frame.BytePosition, frame.OriginalOffset, 
                    null, // Don't set a time here, this comes from timestamps which would break merges
                    frame.Pts, frame.FrameTypeShort, streamIndex)
                {Timestamp = timestamp});
        }

        private static IEnumerable<DateTime?> GetTiming(IEnumerable<CalreroParsedFrame> frames, bool forceTimestamps = false)
        {
            DateTime? lastTimestamp = null;
            foreach (var frame in frames)
            {
                if (frame.IsPartial) continue;
                // Example: for timestamps t1, none, t2, forced timing yields t1, t1, t2 and
                // unforced timing yields t1, null, t2. Frames before the first timestamp yield
                // null either way.
                yield return frame switch
                { 
                    { Timestamp: { } timestamp } => lastTimestamp = (DateTime?)timestamp,
                    _ => forceTimestamps ? lastTimestamp : null
                };
            }
        }

        public static bool HasUniqueTimeStamps(this CalreroParsedSegment segment)
        {
            // Forced timing repeats the last timestamp for frames that lack one, so any such frame
            // after a timestamped frame makes this return false. Two leading frames without
            // timestamps both yield null, which also counts as a repeat. An empty segment returns
            // true.
            var timestamps = GetTiming(segment.Frames, true);
            var seenTimestamps = new HashSet<DateTime?>();

            foreach (var timestamp in timestamps)
            {
                if (seenTimestamps.Contains(timestamp))
                {
                    return false;
                }

                seenTimestamps.Add(timestamp);
            }

            return true;
        }

        public static double? EstimateFrameRate(this CalreroParsedSegment segment)
        {
            DateTime? start = null;
            return GetTiming(segment.Frames, true)
                .Where(dt => dt.HasValue)
                .Cast<DateTime>()
                .Select(dt =>
                {
                    // Offsets are measured from the first timestamp, so the first frame maps to
                    // zero.
                    start ??= dt;
                    return dt - start ?? TimeSpan.Zero;
                })
                .EstimateFrameRate();
        }

        [Description("6921: Refine the estimated rate calculation")]
        public static double? EstimateFrameRate(this IEnumerable<TimeSpan> timespans)
        {
            // Frames are bucketed by the whole second of their offset, and the bucket count per
            // second is the frame count for that second.
            var groups = timespans.GroupBy(t => Math.Floor(t.TotalSeconds))
                .OrderBy(group => group.Key)
                .ToList();

            var framesInRows = 0;
            var timeSpan = 0.0;
            // ignore the first and last group
            for (var index = 1; index < groups.Count - 1; index++)
            {
                var group = groups[index];
                var timeDiff = groups[index + 1].Key - group.Key;
                // A jump of more than three seconds to the next bucket leaves this bucket
                // uncounted and skips the one after the gap.
                if (timeDiff > MotionGap.TotalSeconds)
                    index++; // skip the next group
                else
                {
                    framesInRows += group.Count();
                    timeSpan += timeDiff;
                }
            }
            if (timeSpan == 0)
            {
                return null;
            }
            // The result is rounded to the nearest half frame. For example, buckets 0,1,2,3
            // holding 10,30,30,12 frames count 60 frames over 2 seconds, giving 30. A raw 29.7
            // becomes 29.5.
            return Math.Round(framesInRows / timeSpan * 2)/2;
        }

        public static TimeSpan MotionGap { get; } = TimeSpan.FromSeconds(3);
    }
}
