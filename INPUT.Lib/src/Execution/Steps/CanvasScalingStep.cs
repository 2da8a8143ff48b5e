/*
 * Gives every input of a canvas editor the same frame size when ScaleInputs is set and there is
 * more than one input. It takes a common width and height from Containing over the input sizes.
 * Then, on each edge from a predecessor into the canvas, it inserts a bicubic resize that keeps
 * the aspect ratio, followed by a centred pad to that size.
 */
using Norderio.Ffmpeg.Models;

using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;

namespace INPUT.Lib.Execution.Steps
{
    public class CanvasScalingStep : ExecutionStep
    {
        public CanvasScalingStep(ExecutionGraph graph)
        {
            Graph = graph ?? throw new ArgumentNullException(nameof(graph));
        }

        private ExecutionGraph Graph { get; }

        protected override Task ExecuteImpl(ExecutionContext context)
        {
            var items = Graph.OfType<CanvasEditorNodeData>().ToList();

            foreach (var canvasNode in items)
            {
                if (canvasNode is { ScaleInputs: true, InputData.Count: > 1 } input)
                {
                    var (width, height) = input.InputData.Select(x => x.Size).Containing();

                    // A zero or negative size skips the canvas, so nothing is inserted.
                    if (width > 0 && height > 0)
                    {
                        var clones = Graph.GetPreviousItems(canvasNode).ToList();

                        foreach (var clone in clones)
                        {
                            var scale = new INPUT.Lib.Settings.FfmpegSize(width, height);

                            ResizeNodeData resize = new ResizeNodeData(clone, scale, INPUT.Lib.Settings.InterpolationMethod.Bicubic, NodeDataTypes.SameAsSource)
                            {
                                MaintainAspectRatio = true,
                            };

                            var padFilter = Norderio.Ffmpeg.Filters.PadFilter.Centered;

                            // A null X or Y expression from the centred filter is passed on as an
                            // empty string.
                            PadNodeData pad = new(clone, scale, padFilter.X ?? string.Empty, padFilter.Y ?? string.Empty, NodeDataTypes.SameAsSource);

                            // The resize goes on the predecessor→canvas edge first, and the pad on
                            // the new resize→canvas edge. This gives predecessor → resize → pad →
                            // canvas.
                            Graph.Insert((clone, canvasNode), resize);
                            Graph.Insert((resize, canvasNode), pad);
                        }
                    }
                }
            }

            return Task.CompletedTask;
        }
    }
}
