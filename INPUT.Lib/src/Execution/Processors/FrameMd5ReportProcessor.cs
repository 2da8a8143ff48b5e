/*
 * Builds a per-frame MD5 report from one or more graphs. Each graph gets a hashing step that
 * writes a CSV file into a shared temporary directory. All hashing steps feed a concatenation
 * step, which merges the CSV files into node.OutputPath. A cleanup step then deletes the
 * directory, and a final step sends the report to the file list in the reports group.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Processors;

public class FrameMd5ReportProcessor : ExecutionProcessor
{
    public FrameMd5ReportProcessor(IEnumerable<ExecutionGraph> graphs, FrameMd5OutputNodeData node, ITempFileManager tempFileManager, IServiceProvider serviceProvider,
        ILogger<FrameMd5ReportProcessor> logger) : base(serviceProvider, logger)
    {
        var cacheRoot = new DirectoryInfo(tempFileManager.GetTempDirectory());
        var tempDir = cacheRoot.NewRandomDirectory();
        var preConcatInputs = new List<InputFile>();

        foreach (var processedData in ProcessNode(graphs))
        {
            // The visit happens now with an empty data provider, so the container is fixed at
            // construction time rather than built later by a step.
            var container = new FrameMd5NodeVisitor(serviceProvider)
                .Visit(processedData.Graph, IDataProvider.Empty)
                .WithModifiers(processedData.Modifiers);

            // Path.ChangeExtension swaps whatever extension the random name has for .csv, for
            // example a.tmp becomes a.csv.
            var concatPath = Path.ChangeExtension(tempDir.NewRandomFile().FullName, "csv");
            container.AddModifier(new ReplaceOutputPathModifier(concatPath));

            // Only the first input file argument is paired with the CSV. A graph without one still
            // gets a hashing step but adds nothing to preConcatInputs.
            var concatInput = container.GetOptions<InputFileArgument>().FirstOrDefault();

            if (concatInput is not null)
            {
                var item = new InputFile(concatInput.Value, concatPath);
                preConcatInputs.Add(item);
            }

            var step = DI.Create<FrameMd5ExecutionStep>(serviceProvider, container, processedData.Graph);

            // This is overwritten on each pass, so the concatenation step writes to the last
            // step's OutputPath. With no graphs, the node keeps its previous value and the
            // concatenation step gets an empty list.
            node.OutputPath = step.OutputPath;
            ExecutionSteps.Add(step);
        }

        var concatStep = DI.Create<FrameMd5ConcatenationExecutionStep>(serviceProvider, preConcatInputs, node.OutputPath);
        ExecutionSteps.Add(concatStep);

        // Fan-in: every hashing step must finish before the concatenation step runs.
        foreach (var frameMd5ExecutionStep in ExecutionSteps.GetAllItems().OfType<FrameMd5ExecutionStep>())
        {
            ExecutionSteps.Connect(frameMd5ExecutionStep, concatStep);
        }

        var cleanupStep = new CleanupStep(tempDir);
        ExecutionSteps.Add(cleanupStep);
        ExecutionSteps.Connect(concatStep, cleanupStep);

        // Passed as a factory, so the step is created when appended instead of here.
        AppendStep(() =>
        {
            var sendOutputToFileListStep = DI.Create<SendOutputToFileListStep>(serviceProvider);
            sendOutputToFileListStep.Group = OutputGroup.Reports;
            return sendOutputToFileListStep;
        });
    }
}
