/*
 * Pads the inputs of each multi-input canvas editor with time padding. First, any frame index on
 * an input that seeks by bytes and is not yet loaded gets loaded. Then CalculateTimePadding
 * computes a start and end duration for each input, and a TimePadNodeData is inserted after that
 * input. If AlignInputs is off, or no input has any timing, the OutputFileDates context entry is
 * set to DateTime.MinValue. In the no-timing case no padding is inserted.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;

using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Steps
{
    public class CanvasEditorGapStep : ExecutionStep
    {
        public CanvasEditorGapStep(ExecutionGraph graph, ITimeZoneProvider timeZoneProvider, ILogger<CanvasEditorGapStep> logger)
        {
            Graph = graph ?? throw new ArgumentNullException(nameof(graph));
            TimeZoneProvider = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private ExecutionGraph Graph { get; }
        private ITimeZoneProvider TimeZoneProvider { get; }
        private ILogger<CanvasEditorGapStep> Logger { get; }

        protected override async Task ExecuteImpl(ExecutionContext context)
        {
            // The list is a snapshot, because InsertAfter changes the graph during the loop.
            var items = Graph.OfType<CanvasEditorNodeData>().ToList();

            foreach (var canvasNode in items)
            {
                // A canvas with a single input is left untouched.
                if (canvasNode is { InputData.Count: > 1 } input)
                {
                    if (!canvasNode.AlignInputs)
                    {
                        context.SetData(SetOutputPropertiesStep.OutputFileDates, DateTime.MinValue);
                    }

                    // Only the input nodes feeding this canvas are padded.
                    var fileList = Graph.GetAllPreviousItems(canvasNode).OfType<IInputNodeData>().Distinct().ToList<INodeData>();

                    await fileList.ForEachAsync(x => x switch
                    {
                        FileInputNodeData { Metadata.SeekMode: SeekMode.Bytes, Index: { } index } when !index.IsLoaded => index.LoadFramesAsync(context.Token),
                        StreamInputNodeData { FileNodeData.Metadata.SeekMode: SeekMode.Bytes, FileNodeData.Index: { } index } when !index.IsLoaded => index.LoadFramesAsync(context.Token),
                        _ => Task.CompletedTask
                    }).ConfigureAwait(false);

                    var times = fileList.CalculateTimePadding(canvasNode.AlignInputs, TimeZoneProvider).ToList();

                    // This branch is taken only when every input has neither a start nor an end
                    // offset.
                    if (times.All(x => x is { Item1: null, Item2: null }))
                    {
                        Logger.LogInformation("Not aligning times/duration as the inputs don't have timing.");
                        context.SetData(SetOutputPropertiesStep.OutputFileDates, DateTime.MinValue);
                    }
                    else
                    {

                        // Zip pairs nodes and paddings by position and stops at the shorter
                        // sequence. So an input without a matching padding entry gets no pad.
                        fileList.Zip(times).ForEach(pair =>
                        {
                            var (node, (start, end)) = pair;

                            // Image and marker inputs get both clone flags. With HoldGapFrames
                            // set, every input gets them.
                            bool clone = node is IInputNodeData { OutputTypes: NodeDataTypes.Image } or MarkerInputNodeData || canvasNode.HoldGapFrames;

                            // A missing offset counts as zero, and durations are rounded to
                            // milliseconds. For example, 1.23456 s becomes 1.235 s.
                            var timePad = new TimePadNodeData(new())
                            {
                                StartDuration = TimeSpan.FromSeconds(Math.Round(start?.TotalSeconds ?? 0, 3)),
                                StopDuration = TimeSpan.FromSeconds(Math.Round(end?.TotalSeconds ?? 0, 3)),
                                CloneFirst = clone,
                                CloneLast = clone,
                            };

                            Graph.InsertAfter(node, timePad);
                        });
                    }
                }
            }
        }
    }
}
