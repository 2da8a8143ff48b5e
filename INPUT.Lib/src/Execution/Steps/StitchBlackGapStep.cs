/*
 * Inserts time-pad nodes after the inputs of concatenate nodes so the stitched output keeps the
 * real time gaps between files. A concatenate node qualifies when it asks to maintain gap
 * date/times and has more than one file. For each such node, the step loads unloaded frame indexes
 * of byte-seek inputs, computes the gaps, and adds a pad after each file whose stop duration is
 * that file's gap. When a gap is negative or a node does not qualify, it stores DateTime.MinValue
 * under "OutputFileDates" in the context instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;

using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Steps
{
    public class StitchBlackGapStep : ExecutionStep
    {
        public StitchBlackGapStep(ExecutionGraph graph, ITimeZoneProvider timeZoneProvider, ILogger<StitchBlackGapStep> logger)
        {
            Graph = graph ?? throw new ArgumentNullException(nameof(graph));
            TimeZoneProvider = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private ExecutionGraph Graph { get; }

        private ITimeZoneProvider TimeZoneProvider { get; }

        private ILogger<StitchBlackGapStep> Logger { get; }

        protected override async Task ExecuteImpl(ExecutionContext context)
        {
            // Materialised with ToList so InsertAfter calls later in the loop do not alter the
            // sequence being walked.
            var concatenateGraphs = Graph.OfType<NodeData.ConcatenateNodeData>().ToList();
            foreach (var concatNode in concatenateGraphs)
            {
                // A null list or a single file skips padding and takes the else branch.
                if (concatNode is not null &&
                    concatNode.MaintainGapDateTime &&
                    concatNode.FileList?.Count is > 1)
                {
                    var fileList = concatNode.FileList;
                    // Frame indexes are loaded for both file inputs and streams of byte-seek
                    // files, and this finishes before the gap times are calculated.
                    await fileList.ForEachAsync(x =>
                    {
                        if (x is NodeData.FileInputNodeData { Metadata.SeekMode: SeekMode.Bytes, Index: { IsLoaded: false } fileIndex })
                            return fileIndex.LoadFramesAsync(context.Token);

                        if (x is NodeData.StreamInputNodeData { FileNodeData: { Metadata.SeekMode: SeekMode.Bytes, Index: { IsLoaded: false } index } })
                            return index.LoadFramesAsync(context.Token);

                        return Task.CompletedTask;
                    }).ConfigureAwait(false);
                    var gapTimes = new List<TimeSpan>();
                    gapTimes.AddRange(fileList.CalculateGapTimes(TimeZoneProvider));
                    // Zip pairs files with times by position and stops at the shorter sequence. If
                    // CalculateGapTimes yields one gap per adjacent pair, e.g. [2s, 5s] for three
                    // files, the trailing zero makes [2s, 5s, 0] so the last file gets a
                    // zero-length pad.
                    gapTimes.AddRange(new[] { TimeSpan.Zero });
                    var times = gapTimes;

                    // A negative gap means the inputs' date ranges overlap, so no pads are
                    // inserted.
                    if (times.Any(x => x < TimeSpan.Zero))
                    {
                        Logger.LogInformation("Not maintaining date/times as the inputs have overlapping date ranges.");
                        context.SetData("OutputFileDates", DateTime.MinValue);
                    }
                    else
                    {
                        fileList.Zip(times).ForEach(pair =>
                        {
                            var roundedTime = TimeSpan.FromSeconds(Math.Round(pair.Item2.TotalSeconds, 3));
                            // Time-seek inputs get no frame rate. Byte-seek inputs whose stream
                            // has zero duration and a positive rate use that rate, e.g. 30.
                            // Anything else, such as a byte-seek stream with nonzero duration,
                            // pads at 25.
                            var timePadNode = new NodeData.TimePadNodeData(new())
                            {
                                FrameRate = pair.Item1 switch
                                {
                                    NodeData.FileInputNodeData { Metadata: { SeekMode: SeekMode.Time } } => null,
                                    NodeData.FileInputNodeData { Metadata: { SeekMode: SeekMode.Bytes }, Streams: [ { Stream: { Duration: 0d, FramesPerSecond: > 0d and var frameRate } }, .. ] } => frameRate,
                                    NodeData.StreamInputNodeData { FileNodeData: { Metadata.SeekMode: SeekMode.Time } } => null,
                                    NodeData.StreamInputNodeData { FileNodeData: { Metadata.SeekMode: SeekMode.Bytes }, Stream: { Duration: 0d, FramesPerSecond: > 0d and var frameRate } } => frameRate,
                                    _ => 25,
                                },
                                StopDuration = pair.Item2,
                                CloneLast = concatNode.HoldGapFrames
                            };

                            Graph.InsertAfter(pair.Item1, timePadNode);
                        });
                    }
                }
                else
                    context.SetData("OutputFileDates", DateTime.MinValue);
            }
        }
    }
}
