/*
 * Turns a parsed AVE container into output segments. Device tuples from all hardware models map
 * their second item to their first, and chunks are grouped by recording name so each group can
 * take a channel name from that map. Within a group, ParseImpl carves frames per stream index and
 * writes each stream to a temporary file as one segment. Afterwards, segments that share a channel
 * name and type are numbered so they stay distinct.
 */
using System.Collections.ObjectModel;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon;

internal static class DatpParser
{
    public static IEnumerable<CalreroParsedSegment> Parse(this AveContainer document, Stream stream, FormatBuilder.FormatCarvingOptions options, CancellationToken cancellationToken)
    {
        // DistinctBy keeps the first device for a repeated key, so ToDictionary cannot throw on
        // duplicates.
        var cameras = document.Hardware
            .SelectMany(x => x.Devices)
            .DistinctBy(x => x.Item2)
            .ToDictionary(x => x.Item2, x => x.Item1);

        var results = document.Chunks
            .WithCancellation(cancellationToken)
            .GroupBy(x => x.Recording.Name)
            .SelectMany(group =>
            {
                string? channelName = null;

                // A null recording name cannot be a dictionary key, so such groups keep a null
                // channel name.
                if (group.Key is not null)
                {
                    cameras.TryGetValue(group.Key, out channelName);
                }

                // A lookup tolerates several channels with the same Id across the group's
                // recordings.
                var channels = group
                    .Select(x => x.Recording)
                    .SelectMany(r => r.Channels)
                    .ToLookup(x => x.Id);

                return group
                    .SelectMany(x => x.Chunks)
                    .ParseImpl(channels, stream, options)
                    .Select((x, _) =>
                    {
                        x.ChannelName = channelName;
                        x.RecordingName = group.Key;

                        return x;
                    });
            })
            .ToList();

        // Make sure we're not intermixing owl camera views and standalone cameras
        // The frames will never be intermixed, so we can just check the segment names
        results
            .GroupBy(x => (x.ChannelName, x.SegmentType))
            .ForEach(group =>
            {
                var groups = group.ToList();

                // Only groups of two or more are renamed: three video segments named Cam become
                // Cam #1, Cam #2 and Cam #3, and a null name becomes " #1".
                if (groups is [_, _, ..])
                {
                    groups.ForEach((x, i) => x.ChannelName += $" #{(i + 1)}");
                }
            });

        return results;
    }

    private static IEnumerable<CalreroParsedSegment> ParseImpl(this IEnumerable<Models.Rcfc> rcfcs, ILookup<int, AveChannelBase> channels, Stream stream, FormatBuilder.FormatCarvingOptions options) => rcfcs
        .SelectMany(d => AveFrameCarver.Carve(d, stream, channels))
        .GroupBy(x => x.StreamIndex)
        .Select(group => {
            var frames = new List<AveChannelBase.AveFrame>();

            frames.AddRange(group);

            var frameCollection = new ReadOnlyCollection<AveChannelBase.AveFrame>(frames);

            // Only the low 16 bits of the stream index select the channel; when none matches,
            // channel is null, the segment defaults to Video and has no rotation.
            var channel = channels[frameCollection[0].StreamIndex & 0xFFFF].FirstOrDefault();
            var randomFile = options.TemporaryDirectory.NewRandomFile();

            var segment = new CalreroParsedSegment
            {
                Rotation = (channel as AveVideoChannel)?.Rotation,
                FileLocation = randomFile.FullName,
                SegmentType = channel is AveAudioChannel
                    ? CalreroParsedSegmentType.Audio
                    : CalreroParsedSegmentType.Video,
            };

            using var fileStream = randomFile.Create();
            // Header writes the channel-specific start of the file; without a channel a plain
            // BinaryWriter is used. The writer is disposed at the end of this lambda, after the
            // frames are written.
            using var writer = channel?.Header(fileStream, frameCollection[0]) ?? new BinaryWriter(fileStream);

            // ToList writes all frames now, while fileStream is still open.
            segment.Frames = AveFrameCarver.ParseFrames(frameCollection, channel, stream, fileStream).ToList();

            return segment;
        })
        .OrderBy(x => x.StreamIndex)
        .ThenBy(x => x.SegmentType);
}
