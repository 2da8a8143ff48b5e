#pragma warning disable S4136
#pragma warning disable CA1806

using System.Runtime.CompilerServices;

using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;

using CommunityToolkit.Diagnostics;

using Native = Norderio.Ffmpeg.native;

namespace Norderio.Ffmpeg.Complex;

/// <summary>
/// Extension methods for combining frame sources using ffmpeg filters.
/// </summary>
public static class OverlayExtensions
{
    extension(IFrameSource source)
    {
        /// <summary>
        /// Composites <paramref name="overlay"/> onto the video of
        /// <paramref name="source"/> using the supplied overlay filter.
        /// </summary>
        /// <param name="overlay">The frame source to overlay.</param>
        /// <param name="filter">The overlay filter to apply.</param>
        /// <returns>An <see cref="IFrameSource"/> yielding composited frames.</returns>
        public IFrameSource Overlay(IFrameSource overlay, OverlayFilter filter)
        {
            // av_gcd_q finds a common time base that both inputs convert to exactly. If none
            // exists within a denominator of 1,200,000, it returns 1/1,200,000. For example, 1/25
            // and 1/30 give 1/150.
            var timebase = (Rational)Native.avutil.C.av_gcd_q((Native.avutil.AVRational)source.TimeBase, (Native.avutil.AVRational)overlay.TimeBase, 1_200_000, new Native.avutil.AVRational { num = 1, den = 1_200_000 });
            return new FrameSource(
                source.RescaleTS(timebase).OverlayImpl(
                    overlay.RescaleTS(timebase), filter))
            {
                // The result is still a video stream. Only the time base changes, so downstream
                // rescaling must use this value.
                Type = source.Type,
                TimeBase = timebase
            };
        }
    }

    /// <summary>
    /// Merges multiple frame sources into a priority queue per segment,
    /// yielding frames from each source in presentation timestamp order.
    /// Buffers are reused across iterations via an index counter.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    static IEnumerable<ArraySegment<(Frame frame, int sourceIndex)>> Merge(params IFrameSource[] sources)
    {
        if (sources.Length == 0)
            yield break;

        var enumerators = sources.Select(source => source.GetEnumerator())
                                 .ToArray();

        var queue = new PriorityQueue<(Frame frame, int sourceIndex), long>();

        var result = new (Frame frame, int sourceIndex)[sources.Length];

        try
        {
            // Enqueue the first frame from each source.
            for (var i = 0; i < enumerators.Length; i++)
                Advance(enumerators, i, queue);

            // Each pass yields one group of frames whose PTS is the lowest still in the queue.
            // Ties are collected below, so a group holds at most one frame per source.
            while (queue.TryDequeue(out var first, out var firstPts))
            {
                var count = 0;
                result[count++] = first;

                // Each source is refilled right after its frame leaves the queue. This keeps at
                // most one queued frame per source, so result never needs more than sources.Length
                // slots.
                Advance(enumerators, first.sourceIndex, queue);

                // Dequeue all frames sharing the same PTS as the first (up to source count).
                while (queue.TryPeek(out var _, out var pts) && pts == firstPts)
                {
                    var next = queue.Dequeue();
                    result[count++] = next;

                    Advance(enumerators, next.sourceIndex, queue);
                }

                // The same array is reused for every group, so a segment is only valid until the
                // next MoveNext. Callers must take ownership of its frames before advancing.
                yield return new(result, 0, count);
            }
        }
        finally
        {
            // Sources that ended early and sources still mid-stream are both disposed, including
            // when the caller stops enumerating.
            foreach (var enumerator in enumerators)
                enumerator.Dispose();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining | MethodImplOptions.AggressiveOptimization)]
        static void Advance(IEnumerator<Frame>[] enumerators, int sourceIndex, PriorityQueue<(Frame frame, int sourceIndex), long> queue)
        {
            var enumerator = enumerators[sourceIndex];

            if (enumerator.MoveNext())
            {
                var current = enumerator.Current;
                // MoveRef moves ownership of the frame into the queue, so the enumerator can reuse
                // Current without touching the queued frame.
                var segmentFrame = current.MoveRef();
                queue.Enqueue((segmentFrame, sourceIndex), segmentFrame.Pts);
            }
        }
    }

    extension(IFrameSource source)
    {
        /// <summary>
        /// Runs <paramref name="overlay"/> over each frame of <paramref name="source"/>
        /// through a two-input composite <see cref="OverlayFilter"/>, yielding composited
        /// frames rescaled to the time base of <paramref name="source"/>.
        /// </summary>
        /// <param name="overlay">The frame source to overlay.</param>
        /// <param name="filter">The overlay filter description.</param>
        /// <returns>A sequence of <see cref="Frame"/> values.</returns>
        IEnumerable<Frame> OverlayImpl(IFrameSource overlay, OverlayFilter filter)
        {
            var src = (BufferSourceFilter[])[
                .. new[] { source, overlay }
                   .Select((s, i) =>
                   {
                       var buffer = BufferSourceFilter.FromSource(s, $"input_{i}");
                       Guard.IsNotNull(buffer);

                       return buffer;
                   })
            ];

            FilterGraph? graph = null;

            try
            {
                var sink = BufferSinkFilter.Video;

                for (var i = 0; i < src.Length; i++)
                    if (i is 0)
                    {
                        // The first input is wired to the filter when the graph is created. Later
                        // inputs are added as extra sources, and only then is the filter connected
                        // to the sink.
                        graph = new(sink) { filter };
                        graph.Connect(src[i], filter);
                    }
                    else
                    {
                        graph!.AddSource(src[i]);
                        graph.Connect(filter, sink);
                    }

                // Each slot keeps the latest frame from one input. If an input has nothing at this
                // timestamp, its previous frame is sent again so the overlay still has both
                // inputs.
                Frame[] frames = new Frame[2];

                try
                {
                    using var merged = Merge(source, overlay)
                        .GetEnumerator();

                    while (merged.MoveNext())
                    {
                        if (merged.Current.Count == 0)
                            continue;

                        var first = merged.Current[0];
                        var pts = first.frame.Pts;

                        for (var j = 0; j < merged.Current.Count; j++)
                        {
                            var (segmentFrame, sourceIndex) = merged.Current[j];
                            // The frame being replaced is freed before the slot takes ownership of
                            // the new one from the merge group.
                            frames[sourceIndex].Free();
                            frames[sourceIndex] = segmentFrame;
                        }

                        for (var i = 0; i < frames.Length; i++)
                            Send(graph!, in frames[i], src[i], pts);

                        // The graph is drained until it reports no destination, so every output
                        // frame made by this group is yielded before more input is sent.
                        int dest;
                        do
                        {
                            using var frame = graph!.GetFrame(out dest);

                            if (dest >= 0)
                            {
                                frame.RescaleTS(graph.TimeBase, source.TimeBase);

                                yield return frame;
                            }

                        } while (dest >= 0);
                    }
                }
                finally
                {
                    foreach (var buffered in frames)
                        buffered.Free();
                }
            }
            finally
            {
                graph?.Dispose();
            }
        }
    }

    static unsafe void Send(FilterGraph graph, in Frame current, BufferSourceFilter source, long? pts)
    {
        // A slot stays default until its input delivers a first frame, so nothing is sent for that
        // input until then.
        if (current == default)
            return;

        // A clone is sent so the buffered frame in the slot keeps its data and can be sent again.
        // The clone's references are released once it has been handed to the graph.
        Frame copy = new(Native.avutil.C.av_frame_clone(current.Native));

        copy.Pts = (long)pts;

        Frame frame = copy;

        graph.SendFrame(frame, source);

        frame.Free();
    }
}
