/*
 * For each concatenate node, pads its file inputs with filler streams so every input reaches the
 * same video and audio stream counts as the richest input. A node is skipped unless it has two or
 * more inputs, all file-based with known counts and only video and/or audio stream types. Filler
 * is a 1 ms colour clip sized to the largest width and height found, plus 1 ms null audio. Results
 * are written into each input's GeneratedStreams.
 */
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;

namespace INPUT.Lib.Execution.Steps;

/// <summary>
/// Ensures all stitched inputs have identical stream counts, inserting null filler
/// to balance the streams.
/// </summary>
public class BalanceStitchInputsStep(ExecutionGraph graph) : StitchTogetherRewriteStepBase(graph)
{
    /// <inheritdoc />
    protected override Task ExecuteImpl(ExecutionContext context)
    {
        // Each concatenate node is balanced on its own, so the maxima are computed per node.
        foreach (var item in Graph.OfType<ConcatenateNodeData>().ToList())
        {
            var inputs = Graph.GetAllPreviousItems(item)
                .OfType<IInputNodeData>()
                .ToList();

            // With zero or one input there is nothing to balance against.
            if (inputs.Count <= 1)
            {
                continue;
            }

            // Only BaseFileInputNodeData carries GeneratedStreams, which the padding loop below
            // casts to.
            if (inputs.Any(x => x is not BaseFileInputNodeData))
            {
                continue;
            }

            // A count of -1 means unknown, such as a file input without metadata streams. One
            // unknown input skips the whole node rather than guessing.
            if (inputs.Any(x => VideoCount(x) < 0 || AudioCount(x) < 0))
            {
                continue;
            }

            // OR-combines the reported types. For example, a Video input and an Audio input give
            // Video | Audio.
            var streamTypes = inputs
                .OfType<IHaveStreamTypes>()
                .SelectMany(x => x.StreamTypes)
                .Aggregate(StreamTypes.Unknown, (a, x) => a | x);

            // Any other combination, or Unknown when no input reports types, leaves the node
            // untouched.
            if (
                streamTypes is not
                    (StreamTypes.Video or StreamTypes.Video | StreamTypes.Audio or StreamTypes.Audio))
            {
                continue;
            }

            // For example, per-input video counts 1, 1, 2 and audio counts 2, 0, 1 give maxVideo 2
            // and maxAudio 2.
            var maxVideo = inputs.Max(VideoCount);
            var maxAudio = inputs.Max(AudioCount);

            var (width, height) = BestSize(inputs);

            // The same filler instances are shared by every input and repeated as many times as
            // needed.
            var video = new ColorVideoInput(width, height)
            {
                Duration = TimeSpan.FromSeconds(0.001),
                Rate = new Rational { Num = 1, Den = 1 }
            };

            var audio = new NullAudioInput
            {
                Duration = TimeSpan.FromSeconds(0.001)
            };

            foreach (var input in inputs.Cast<BaseFileInputNodeData>())
            {
                // Never negative, because the maxima come from these same counts. An input with 1
                // video and 0 audio against maxima 2 and 2 gets one colour clip and two null audio
                // streams.
                var videoMissing = maxVideo - VideoCount(input);
                var audioMissing = maxAudio - AudioCount(input);

                input.GeneratedStreams.ReplaceAll(
                    [
                        .. Enumerable.Repeat(video, videoMissing),
                        .. Enumerable.Repeat(audio, audioMissing)
                    ]);
            }
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// A marker input counts as exactly one video stream and no audio.
    /// </summary>
    private static int VideoCount(IInputNodeData nodeData) => nodeData switch
    {
        FileInputNodeData { Metadata.Streams: { } streams }
        => streams.Count(x => x.IsVideo),
        MarkerInputNodeData => 1,
        _ => -1
    };

    private static int AudioCount(IInputNodeData nodeData) => nodeData switch
    {
        FileInputNodeData { Metadata.Streams: { } streams }
        => streams.Count(x => x.IsAudio),
        MarkerInputNodeData => 0,
        _ => -1
    };

    /// <summary>
    /// Width and height are maximised independently, so 1920x800 and 1280x1080 give 1920x1080.
    /// Marker inputs use their source file's streams, and with no streams the result is (0, 0).
    /// </summary>
    private static (int width, int height) BestSize(IEnumerable<IInputNodeData> inputs)
    {
        int maxWidth = 0;
        int maxHeight = 0;

        foreach (var stream in inputs.SelectMany(x => x switch
        {
            FileInputNodeData { Metadata.Streams: { } streams } => streams,
            MarkerInputNodeData { SourceFile.Metadata.Streams: { } streams } => streams,
            _ => []
        }))
        {
            maxWidth = Math.Max(maxWidth, stream.Width);
            maxHeight = Math.Max(maxHeight, stream.Height);
        }

        return (maxWidth, maxHeight);
    }
}
