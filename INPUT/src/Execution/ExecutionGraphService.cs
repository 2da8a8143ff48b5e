/*
 * Runs a batch of output nodes. It first loads metadata for the file inputs at the roots of each
 * node's execution graphs. Inside a file-naming context it then builds one processor per node. If
 * any processor would overwrite an existing file, it asks once how to resolve the conflict.
 * Finally it runs all processors concurrently and gathers their results.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using INPUT.Services;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Execution;
using INPUT.Lib.Execution.Processors;
using INPUT.ViewModels.Nodes;

namespace INPUT.Execution;

public class ExecutionGraphService : IExecutionGraphService {
    
    /// <summary>
    /// Metadata loader used before processors are built; the constructor rejects null.
    /// </summary>
    private readonly IMetadataService _MetadataService;

    public ExecutionGraphService(IMetadataService metadataService) {
        if (metadataService == null)
              throw new ArgumentNullException(nameof(metadataService));
        _MetadataService = metadataService;
    }

    public async Task<IList<ExecutionResult>> Execute(IEnumerable<IOutputNode> nodes, Func<Task<FileConflictStrategy?>> shouldOverwriteFiles, IProgress<int> progress, CancellationToken token) {
        var outputNodes = nodes.ToList();

        // Output nodes load one after another, while root inputs within one graph load
        // concurrently.
        foreach (var outputNode in outputNodes) {
            await LoadMetadataForRootItems(outputNode.GetExecutionGraphs(), token);
        }

        // The naming context stays open until Execute returns, so it covers both processor
        // creation and execution.
        using var _ = FileNamingContext.Start();
        var processors = outputNodes.Select(outputNode => outputNode.GetProcessor(outputNode.GetExecutionGraphs()))
                                    .ToList();

        FileConflictStrategy? overwriteStrategy = null;
        if (processors.Any(x => x.WouldOverwriteExistingFile())) {
            var confirm = await shouldOverwriteFiles();
            // A null answer from the callback cancels the whole run and returns an empty list
            // without executing any processor.
            if (confirm == null) {
                    return Array.Empty<ExecutionResult>();
            }

            overwriteStrategy = confirm;
        }

        // When no conflict was found, the strategy is the enum's default value.
        var executionSettings = new ExecutionSettings(
            overwriteStrategy.GetValueOrDefault(),
            true,
            token);

        var executionTasks = processors.Select(x => x.Execute(executionSettings, progress))
                                                           .ToArray();
        
        await Task.WhenAll(executionTasks);
        
        // On cancellation, finished results are discarded and an empty list is returned; otherwise
        // results keep the order of the input nodes.
        return token.IsCancellationRequested ? 
            Array.Empty<ExecutionResult>() : 
            executionTasks.Select(x => x.Result).ToList();
    }

    public static IEnumerable<ExecutionGraph> GetGraphsForNode(BaseFileInputNode node) {
        return node.GetExecutionGraphs();
    }
    
    /// <summary>
    /// Only root items whose Source is a BaseFileInputNode get metadata; other roots are skipped.
    /// </summary>
    private async Task LoadMetadataForRootItems(IEnumerable<ExecutionGraph> graphs, CancellationToken token) {
        foreach (var graph in graphs) {
            var roots = graph.GetRootItems();
            var inputNodes = roots.Select(x => x.Source)
                                  .OfType<BaseFileInputNode>();

            await LoadMetadataOnNode(inputNodes, token);
        }
    }

    private async Task LoadMetadataOnNode(IEnumerable<BaseFileInputNode> inputNodes, CancellationToken token) {
        var tasks = inputNodes.Select(node => _MetadataService.LoadMetadataOnNode(node, token));

        await Task.WhenAll(tasks);
    }
}
