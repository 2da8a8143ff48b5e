/*
 * Averages the frames of each processed graph into one image. Ffmpeg first dumps the frames as
 * numbered bitmaps into a fresh temporary directory. A frame-average step then reads that
 * directory, using the node's align settings, and a cleanup step deletes it. The three steps are
 * chained per graph, but the code here does not link chains from different graphs to one another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace INPUT.Lib.Execution.Processors;

public class FrameAverageExecutionProcessor : ExecutionProcessor
{
    public FrameAverageExecutionProcessor(IEnumerable<ExecutionGraph> graphs, FrameAverageOutputNodeData node, ITempFileManager tempFileManager, IServiceProvider serviceProvider, ILogger<FrameAverageExecutionProcessor> logger) : base(serviceProvider, logger)
    {
        var cacheRoot = new DirectoryInfo(tempFileManager.GetTempDirectory());

        foreach (var processedData in ProcessNode(graphs))
        {
            // Every graph gets its own random directory, so the frame dumps of different graphs
            // cannot mix.
            var imageOutputDir = cacheRoot.NewRandomDirectory();
            // The %05d pattern makes ffmpeg write five-digit zero-padded names such as 00001.bmp.
            // Forcing the image2 muxer treats the output as a numbered image sequence rather than
            // as a single file.
            var imageOutputArgument = new OutputArgument(Path.Combine(imageOutputDir.FullName, "%05d.bmp"));
            imageOutputArgument.ModifierArguments.Add(new ForceOutputCodecArgument("image2"));
            processedData.Modifiers.Add(new ReplaceOutputArguments(imageOutputArgument));

            // The graph is visited only when the step calls this delegate, so later modifier
            // changes are still picked up.
            var ffmpegStep = DI.Create<FfmpegExecutionStep>(serviceProvider, new Func<IDataProvider, ArgumentsContainer>((IDataProvider x) =>
            {
                return new FfmpegNodeVisitor(ServiceProvider)
                    .Visit(processedData.Graph, x)
                    .WithModifiers(processedData.Modifiers);
            }));
            ExecutionSteps.Add(ffmpegStep);

            var options = Options.Create(new FrameAverageOptions(node.AlignImages, node.QuickAlign, imageOutputDir));
            var frameAverageStep = DI.Create<FrameAverageExecutionStep>(ServiceProvider, options, processedData.Graph);
            ExecutionSteps.Add(frameAverageStep);

            var cleanupStep = new CleanupStep(imageOutputDir);
            ExecutionSteps.Add(cleanupStep);

            // Order matters: the bitmaps must exist before averaging, and the directory is deleted
            // only after averaging finishes.
            ExecutionSteps.Connect(ffmpegStep, frameAverageStep);
            ExecutionSteps.Connect(frameAverageStep, cleanupStep);
        }

        AddSendOutputToFileListStepIfNeeded(node);
    }
}
