/*
 * Pairs the video and audio streams of each recording into (video, audio) tuples, with null on a
 * side that has no partner. Streams are grouped by recording name, and each group is paired on its
 * own. A one-sided group pairs with null, and a single stream on one side is shared by every
 * stream on the other. Otherwise, streams whose names match pair first, and the rest pair by
 * position in stream-index order.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.Execution;

public static class ExecutionExtensions
{
    public static IEnumerable<(T?, T?)> PairStreams<T>(this IReadOnlyList<T> streams) where T : class, INamedStream
    {
        Guard.IsNotNull(streams);


        return streams
            .GroupBy(x => x.RecordingName)
            .SelectMany(g => g.ToList().PairStreamsCore());
    }


    private static IEnumerable<(T?, T?)> PairStreamsCore<T>(this IReadOnlyList<T> streams) where T : class, INamedStream
    {
        Guard.IsNotNull(streams);

        var audioStreams = streams
            .Where(x => x.Stream.IsAudio)
            .OrderBy(x => x.Stream.Index)
            .ToList();

        var videoStreams = streams
            .Where(x => x.Stream.IsVideo)
            // When FFMPEG thinks a stream is a video stream, but MediaInfo thinks it isn't it is usually bogus/not what we're interested in.
            .Where(x => x.Stream is { PixelFormat: not null } or { NumberOfFrames: > 0 })
            .OrderBy(x => x.Stream.Index)
            .ToList();

        // Video streams were already filtered above, so a group whose only video streams lacked a
        // pixel format and frame count is treated as audio-only here.
        if (videoStreams is [] && audioStreams is [])
        {
            return [];
        }

        if (videoStreams is [] && audioStreams is [{ }, ..])
        {
            return Enumerable.Select(audioStreams, x => (default(T), (T?)x));
        }

        if (videoStreams is [{ }, ..] && audioStreams is [])
        {
            return Enumerable.Select(videoStreams, x => ((T?)x, default(T)));
        }

        // When both sides hold exactly one stream, this case yields the single pair.
        if (videoStreams is [{ }, ..] && audioStreams is [var singleAudioStream])
        {
            return Enumerable.Select(videoStreams, x => ((T?)x, (T?)singleAudioStream));
        }

        if (videoStreams is [var singleVideoStream] && audioStreams is [{ }, ..])
        {
            return Enumerable.Select(audioStreams, x => ((T?)singleVideoStream, (T?)x));
        }

        return PairStreamsByName(videoStreams, audioStreams);
    }

    internal static IEnumerable<(T? videoStream, T? audioStream)> PairStreamsByName<T>(List<T> videoStreams, List<T> audioStreams) where T : class, INamedStream
    {
        // A matched pair is removed from both lists and vi is stepped back, so the video stream
        // shifted into the freed slot is checked next. The lists are the fresh copies built in
        // PairStreamsCore, and they change while the caller enumerates.
        for(int vi =0; vi < videoStreams.Count; ++vi)
        {
            var videoStream = videoStreams[vi];
            if (!string.IsNullOrEmpty(videoStream?.Name))
            {
                for(int ai=0; ai < audioStreams.Count; ++ai)
                {
                    var audioStream = audioStreams[ai];
                    if (!string.IsNullOrEmpty(audioStream?.Name)
                        && string.Equals(videoStream.Name, audioStream.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        audioStreams.RemoveAt(ai);
                        videoStreams.RemoveAt(vi);
                        --vi;
                        --ai;
                        yield return (videoStream, audioStream);
                        break;
                    }
                }
            }
        }

        // Leftovers pair by position, padded with null. Example: videos named "x", "y", "w" and
        // audios "X", "z", "q": "x" pairs with "X" (case-insensitive). Then come ("y", "z") and
        // ("w", "q"), and if there were an extra fourth video it would get (video, null).
        for(int i=0;i < Math.Max(videoStreams.Count, audioStreams.Count); ++i)
        {
            var videoStream = i >= videoStreams.Count ? default(T) : videoStreams[i];
            var audioStream = i >= audioStreams.Count ? default(T) : audioStreams[i];

            yield return (videoStream, audioStream);
        }
    }
}
