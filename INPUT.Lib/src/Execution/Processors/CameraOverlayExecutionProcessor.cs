using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.Graphs;

namespace INPUT.Lib.Execution.Processors
{
    /// <summary>
    /// Execution processor that writes the output of each graph as numbered bitmap images into an
    /// output directory, running with <c>vsync drop</c> so frames that fall on the same timestamp are dropped.
    /// </summary>
    public class CameraOverlayExecutionProcessor : ExecutionProcessor
    {
        public CameraOverlayExecutionProcessor(IEnumerable<ExecutionGraph> graphs, DirectoryInfo outputDirectory, IServiceProvider serviceProvider, Microsoft.Extensions.Logging.ILogger<CameraOverlayExecutionProcessor> logger) : base(serviceProvider, logger)
        {
            var graphIndex = 0;
            foreach (var item in ProcessNode(graphs))
            {
                var index = graphIndex++;
                // One ffmpeg step is added per processed graph, each building its arguments lazily
                // when the step runs.
                ExecutionSteps.Add(DI.Create<FfmpegExecutionStep>(serviceProvider, new Func<IDataProvider, ArgumentsContainer>(provider =>
                {
                    var container = new FfmpegNodeVisitor(ServiceProvider).Visit(item.Graph, provider);

                    container.AddModifier(new GenericArgumentsModifier(options =>
                    {
                        // An existing vsync choice is kept; drop is only the default.
                        if (!options.OfType<VideoSyncArgument>().Any())
                        {
                            options.Add(new VideoSyncArgument(VideoSyncOption.Drop));
                        }
                        // Stream link mappings and the original output are removed because frames
                        // are written as images to the directory instead.
                        options.RemoveWhere(x => x is MapLabelArgument { Label: StreamInputLinkLabel } || x is OutputArgument);
                        if (!options.OfType<OverwriteOutputArgument>().Any())
                        {
                            options.Add(new OverwriteOutputArgument());
                        }
                        // The pattern numbers frames from five zero-padded digits, e.g. 00001.bmp,
                        // and wider numbers grow past five digits. Graphs after the first prefix
                        // their graph index, e.g. 1_00001.bmp, so their frames stay apart.
                        var output = new OutputArgument(Path.Combine(outputDirectory.FullName, (index == 0 ? string.Empty : $"{index}_") + "%05d.bmp"));
                        // Forcing the image2 muxer makes ffmpeg treat the path as a numbered image
                        // sequence.
                        output.ModifierArguments.Add(new ForceOutputCodecArgument("image2"));
                        options.Add(output);
                    }));

                    // Audio is stripped from the filter graph since image output has no audio
                    // stream.
                    container.AddModifier(new RemoveAudioOutputFromFilterGraphModifier());

                    return container;
                })));
            }
        }
    }
}
