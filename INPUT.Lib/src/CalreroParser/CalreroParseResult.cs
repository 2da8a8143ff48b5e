using System.Collections.Generic;
using System.Linq;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.CalreroParser
{
    /// <summary>
    /// This class stores the final results of a parser processing a file. It is expected to be used by every parser.
    /// </summary>
    public class CalreroParseResult
    {
        private TimestampedGpsLocation? startLocation;
        private DateTime? startTime;

        /// <summary>
        /// Requires the original file to be provided.
        /// </summary>
        public CalreroParseResult(string originalFile, string? parser = null)
        {
            if (string.IsNullOrWhiteSpace(originalFile))
            {
                throw new ArgumentException($"'{nameof(originalFile)}' cannot be null or whitespace.", nameof(originalFile));
            }

            Parser = parser;
            OriginalFile = originalFile;
        }

        /// <summary>
        /// True if the parser detected a valid file to parse
        /// </summary>
        public bool Detected { get; set; }

        public List<CalreroParsedSegment> ParsedSegments { get; init; } = new();

        public List<CalreroParsedGpsSegment> ParsedGpsSegments { get; } = new();

        /// <summary>
        /// True when any frame of any video segment carries a UTC timestamp; audio and image frames
        /// are never looked at.
        /// </summary>
        public bool TimestampIsUtc
        {
            get
            {
                var videoSegments = ParsedVideoSegments;
                if (videoSegments is null)
                {
                    return false;
                }
                return videoSegments
                    .Any(x => x.Frames
                    .Any(f => f.Timestamp is { } t && t.Kind == DateTimeKind.Utc));
            }
        }

        /// <summary>
        /// The segment's GpsMergeMethod picks the lookup; any other method throws, and a null
        /// segment returns null.
        /// </summary>
        public CalreroParsedGpsSegment? GetGpsSegmentForStream(CalreroParsedSegment segment)
        {
            if (segment is null)
            {
                return null;
            }
            switch (segment.GpsMergeMethod)
            {
                case GpsMergeMethod.StreamIndexMatch:
                    return GetMatchingGpsSegment(segment);
                case GpsMergeMethod.NextGpsStream:
                    return GetNextGpsSegment(segment);
                default:
                    throw new InvalidOperationException($"Cannot get GPS segment with merge type '{segment!.GpsMergeMethod}'");
            }
        }

        /// <summary>
        /// With one GPS segment it is returned whatever the stream; otherwise the GPS segment at
        /// the same position as this segment among segments of its own type, or null when there is
        /// none.
        /// </summary>
        private CalreroParsedGpsSegment? GetNextGpsSegment(CalreroParsedSegment segment)
        {
            if (ParsedGpsSegments.Count == 0)
            {
                return null;
            }
            else if (ParsedGpsSegments.Count == 1)
            {
                return ParsedGpsSegments[0];
            }

            if (segment.StreamIndex.HasValue)
            {
                var index = GetIndexOfSegment(segment);
                // Example: the second video segment (position 1) pairs with ParsedGpsSegments[1],
                // and only when at least two GPS segments exist.
                if (index is not null && ParsedGpsSegments.Count >= index + 1)
                {
                    // the gps segment is *probably* the next segment after the considered one
                    return ParsedGpsSegments[index.Value];
                }

                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Position among segments of the same type with the same StreamIndex; any other segment
        /// type gives null.
        /// </summary>
        private int? GetIndexOfSegment(CalreroParsedSegment segment)
        {
            switch (segment.SegmentType)
            {
                case CalreroParsedSegmentType.Video:
                    return ParsedVideoSegments.IndexOf(x => x.StreamIndex == segment.StreamIndex);
                case CalreroParsedSegmentType.Audio:
                    return ParsedAudioSegments.IndexOf(x => x.StreamIndex == segment.StreamIndex);
                case CalreroParsedSegmentType.Image:
                    return ParsedImageSegments.IndexOf(x => x.StreamIndex == segment.StreamIndex);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A single GPS segment is used only when the segment names no GPS stream id; otherwise it
        /// needs exactly one id match and gets null on none.
        /// </summary>
        private CalreroParsedGpsSegment? GetMatchingGpsSegment(CalreroParsedSegment segment)
        {
            var segmentGpsStreamId = segment?.GpsStreamId;

            if (ParsedGpsSegments.Count == 0)
            {
                return null;
            }
            else if (ParsedGpsSegments.Count == 1 && segmentGpsStreamId is null)
            {
                return ParsedGpsSegments[0];
            }

            // SingleOrDefault throws if two GPS segments share the requested StreamId.
            return ParsedGpsSegments.SingleOrDefault(x => x.StreamId == segmentGpsStreamId);
        }

        /// <summary>
        /// Looks in video segments, or else in audio segments only, so image segments are never
        /// returned here.
        /// </summary>
        private CalreroParsedSegment? GetSegment(int streamIndex, bool isVideo)
        {
            // Get camera for frame
            CalreroParsedSegment? stream;
            if (isVideo)
            {
                stream = ParsedVideoSegments.FirstOrDefault(x => x.StreamIndex == streamIndex);
                if (stream is null)
                {
                    // With no StreamIndex match, streamIndex is used as a position in the list, so
                    // it can return a segment whose own StreamIndex differs.
                    stream = GetSegmentByStreamOrder(ParsedVideoSegments, streamIndex);
                }
            }
            else
            {
                stream = ParsedAudioSegments.FirstOrDefault(x => x.StreamIndex == streamIndex);
                if (stream is null)
                {
                    stream = GetSegmentByStreamOrder(ParsedAudioSegments, streamIndex);
                }
            }

            return stream;
        }

        internal CalreroParsedSegment? GetSegmentForStream(Models.Stream stream)
        {
            return GetSegment(stream.Index, stream.IsVideo);
        }

        internal CalreroParsedSegment? GetGpsSegmentForFrame(Frame? frame, bool isVideo)
        {
            if (frame is null)
            {
                return null;
            }
            return GetSegment(frame.StreamIndex, isVideo);
        }

        /// <summary>
        /// Negative indexes are not checked and would throw from the list indexer.
        /// </summary>
        private static CalreroParsedSegment? GetSegmentByStreamOrder(IReadOnlyList<CalreroParsedSegment> segments, int streamIndex)
        {
            CalreroParsedSegment? stream = null;

            if (streamIndex < segments.Count)
            {
                return segments[streamIndex];
            }

            return stream;
        }

        /// <summary>
        /// Each read builds a new filtered copy, so later changes to ParsedSegments do not show in
        /// a list already taken.
        /// </summary>
        public IReadOnlyList<CalreroParsedSegment> ParsedAudioSegments
        {
            get
            {
                var audioSegments = new List<CalreroParsedSegment>();
                audioSegments.AddRange(ParsedSegments.Where(x => x.SegmentType == CalreroParsedSegmentType.Audio));
                return audioSegments.AsReadOnly();
            }
        }

        public IReadOnlyList<CalreroParsedSegment> ParsedVideoSegments
        {
            get
            {
                var videoSegments = new List<CalreroParsedSegment>();
                videoSegments.AddRange(ParsedSegments.Where(x => x.SegmentType == CalreroParsedSegmentType.Video));
                return videoSegments.AsReadOnly();
            }
        }

        public IReadOnlyList<CalreroParsedSegment> ParsedImageSegments
        {
            get
            {
                var metaSegments = new List<CalreroParsedSegment>();
                metaSegments.AddRange(ParsedSegments.Where(x => x.SegmentType == CalreroParsedSegmentType.Image));
                return metaSegments.AsReadOnly();
            }
        }

        /// <summary>
        /// Earliest GPS frame by TimeStamp, cached on first read; GPS segments or frames added
        /// after a non-null read are not seen.
        /// </summary>
        public TimestampedGpsLocation? StartLocation
        {
            get
            {
                // A null result is not cached, so reading again before any GPS frames exist tries
                // again.
                startLocation ??= ParsedGpsSegments
                    .SelectMany(x => x.GpsFrames)
                    .OrderBy(x => x.TimeStamp)
                    .FirstOrDefault();

                return startLocation;
            }
        }

        /// <summary>
        /// This property stores a message returned by the parser.  This could be information about the processing or an error
        /// description.
        /// </summary>
        public string? Message { get; set; }

        /// <summary>
        /// This property provides a status code returned by the parser.
        /// Status codes can be negative (to indicate an error), zero (to indicate nothing happened) or positive (to indicate that the
        /// parsing was successful).
        /// </summary>
        public ParseResultStatus Status { get; set; }

        /// <summary>
        /// This property can be used to identify which parser returned this result.
        /// </summary>
        public string? Parser { get; }

        /// <summary>
        /// This value should be set to a description of the detected format.
        /// </summary>
        public string? DetectedFormat { get; set; }

        /// <summary>
        /// This property should be set to the final effective file after any preprocessing (eg. merging, concatenating, converting,
        /// etc).  This file name should be the final path of the processed video (and will have already been copied to the final
        /// destination).
        /// </summary>
        public string? MergedFile { get; set; }

        /// <summary>
        /// This property is automatically set to the file that was being processed when the parsing task started. It can't be changed
        /// once this result had been created.
        /// </summary>
        public string OriginalFile { get; private set; }

        /// <summary>
        /// Returns true if the file provided exists. (just a convenience method).
        /// </summary>
        public bool OriginalFileExists => System.IO.File.Exists(OriginalFile) || Directory.Exists(OriginalFile);

        /// <summary>
        /// Indicates whether the parser was able to let the caller know if any streams were missing frames that were compensated
        /// for.
        ///
        /// Certain parsers don't guarantee alignment of the streams, so this is purely informational.
        /// </summary>
        public MergedSyncWarning MergedSyncWarning
        {
            // Checks run in this order: one segment, then added null frames, then no start times
            // at all; any start time otherwise counts as no warning.
            get
            {
                // An empty segment list falls through to TimingNotSynced, since no segment has a
                // start time.
                if (ParsedSegments.Count == 1)
                {
                    return MergedSyncWarning.None;
                }
                else if (ParsedSegments.Any(x => x.HasAddedNullFrames))
                {
                    return MergedSyncWarning.TimingSynced;
                }
                else if (!ParsedSegments.Any(x => x.StartTime is not null))
                {
                    return MergedSyncWarning.TimingNotSynced;
                }
                else
                {
                    return MergedSyncWarning.None;
                }
            }
        }

        /// <summary>
        /// A value set here wins over the derived one; setting null brings the derived value back.
        /// </summary>
        public DateTime? StartTime
        {
            get
            {
                if (startTime is not null)
                {
                    return startTime;
                }

                // With no segments the derived value is null.
                if (!ParsedSegments.Any())
                {
                    return null;
                }

                // The earliest start time of any segment type is used.
                var times = ParsedSegments
                    .Select(x => x.StartTime)
                    .Where(x => x is not null)
                    .Select(x => (DateTime)x!)
                    .ToList();

                return times.Count == 0
                    ? null
                    : times.Min();
            }
            set => startTime = value;
        }

        public enum ParseResultStatus
        {
            UnzipErrorEncountered = -3,
            ErrorEncountered = -2,
            DetectedNotLicensed = -1,
            /// <summary>
            /// NotDetected and Inactive share 0, so the two cannot be told apart from the value.
            /// </summary>
            NotDetected = 0,
            Inactive = 0,
            Success = 1,
            CarvingSucceeded = Success,
            NoMarkersFound = NotDetected,
            Failure = ErrorEncountered
        }

        /// <summary>
        /// Orders by StreamIndex, with video before audio on a tie and other types last; a null
        /// StreamIndex sorts first.
        /// </summary>
        public void SortSegments()
        {
            var sorted = ParsedSegments.OrderBy(x => x.StreamIndex)
                .ThenBy(x => x.SegmentType switch
                {
                    CalreroParsedSegmentType.Audio => 1,
                    CalreroParsedSegmentType.Video => 0,
                    _ => int.MaxValue,
                })
                .ToList();
            // Rewritten in place, since the list object given by the init-only ParsedSegments is
            // kept.
            ParsedSegments.Clear();
            ParsedSegments.AddRange(sorted);
        }
    }
}
