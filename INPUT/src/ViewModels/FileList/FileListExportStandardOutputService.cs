/*
 * Prepares an export of file-list inputs to a single output. DescribeExport flattens groups into
 * files and streams, drops duplicates, and collects supplemental nodes. GetOutputNode creates a
 * quality-oriented output node. SetupOutput links the inputs to that node, through a concatenate
 * node when the output is stitched. ShowSettings lets the user edit the output node before export.
 */
using INPUT.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Execution;
using INPUT.Interfaces;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.FileList;

public class FileListExportStandardOutputService : FileListExportServiceBase, IFileListStandardOutputExecutionService
{
    /// <summary>
    /// Builds the progress job tied to a given cancellation manager; GetProgressItem calls it each
    /// time.
    /// </summary>
    private readonly Func<CancellationManager, ExportFileSelectionJob> _ExportSelectionFactory;

    public FileListExportStandardOutputService(Func<CancellationManager, ExportFileSelectionJob> exportSelectionFactory,
        IDialogService dialogService, ILocalizer stringLocalizer,
        IServiceProvider serviceProvider, Lazy<IExecutionGraphService> executionGraphService,
        IWorkflowHistory workflowHistory, ILogger<FileListExportServiceBase> logger) : base(dialogService,
        stringLocalizer, serviceProvider, executionGraphService, workflowHistory, logger)
    {
        _ExportSelectionFactory = exportSelectionFactory;
    }

    public override ProgressItem GetProgressItem(CancellationManager cancellation)
    {
        return _ExportSelectionFactory(cancellation);
    }

    protected override ExportContents DescribeExport(IReadOnlyList<IInputNode> nodes)
    {
        // Records kept inputs, so repeats and streams of files already kept are filtered out.
        var seen = new HashSet<IInputNode>();
        nodes = new NoNotifyList<IInputNode>(
            EnumerateFileInputNodes(nodes)
            .Where(x =>
            {
                if (seen.Contains(x))
                {
                    return false;
                }

                // A stream is dropped once its parent file is kept. This depends on order:
                // selecting file F and then its stream S keeps only F, but S followed by F keeps
                // both.
                if (x is StreamInputNode s &&
                    s.FileNode is { } fileNode &&
                    seen.Contains(fileNode))
                {
                    return false;
                }

                seen.Add(x);
                return true;
            })
        );

        ExportContents export = new ExportContents
        {
            Nodes = nodes,
            SupplementalNodes =
                new NoNotifyList<IInputNode>(nodes.SelectMany(Supplementals)),
        };

        return export;
    }

    protected override FfmpegOutputNode GetOutputNode()
    {
        FileListOutputNode output = ActivatorUtilities.CreateInstance<FileListOutputNode>(ServiceProvider);
        // Quality is favoured over performance, and the flags are set before the defaults are
        // applied.
        output.IsBestPerformance = false;
        output.IsBestQuality = true;
        output.SetDefaultValues();

        return output;
    }


    protected override INode? SetupOutput(IEnumerable<IInputNode> nodes, FfmpegOutputNode outputNode)
    {
        INode? mergeNode = outputNode;
        // Clears any existing inputs on the output node so links from an earlier setup are
        // removed.
        if (outputNode is { Inputs: { } iproperty })
        {
            iproperty.Clear();
        }

        // When stitching, inputs feed a concatenate node that feeds the output and carries the gap
        // settings; otherwise inputs link straight to the output.
        if (outputNode is FileListOutputNode { StitchOutput: true } filelistOutput)
        {
            ConcatenateNode concatenateNode = Concatenate(outputNode);
            concatenateNode.MaintainGapDateTime = filelistOutput.MaintainGaps;
            concatenateNode.HoldGapFrames = filelistOutput.HoldGapFrames;

            mergeNode = concatenateNode;
        }

        foreach (IInputNode node in nodes)
        {
            node.LinkOutputTo(mergeNode);
        }

        // Returns the node that received the inputs, which is either the concatenate node or the
        // output itself.
        return mergeNode;

        ConcatenateNode Concatenate(FfmpegOutputNode node)
        {
            ConcatenateNode concatenateNode2 = new ConcatenateNode();
            concatenateNode2.LinkOutputTo(node);

            return concatenateNode2;
        }
    }

    protected override async Task<bool> ShowSettings(FfmpegOutputNode outputNode)
    {
        // Output nodes that are not standard output nodes get no dialog, and the method reports
        // false.
        if (outputNode is not StandardOutputNode standardOutputNode)
        {
            return false;
        }

        FileListExportSettingsViewModel settingsDialogViewModel =
            ActivatorUtilities.CreateInstance<FileListExportSettingsViewModel>(ServiceProvider);
        settingsDialogViewModel.Node = standardOutputNode;

        return await DialogService.ShowDialog(settingsDialogViewModel).ConfigureAwait(false);
    }

    /// <summary>
    /// Expands nested groups recursively into their leaf inputs; the group nodes themselves are
    /// never returned.
    /// </summary>
    internal static IEnumerable<IInputNode> EnumerateFileInputNodes(IEnumerable<IInputNode> nodes)
    {
        return nodes.SelectMany(n =>
            n is FileGroupInputNode group
                ? EnumerateFileInputNodes(group.Children)
                : new[] { n }
        );
    }

    /// <summary>
    /// A file yields the supplementals of all its streams, and a stream yields its generated
    /// children. Any other input yields nothing.
    /// </summary>
    internal static IEnumerable<IInputNode> Supplementals(IInputNode input)
    {
        switch (input)
        {
            case FileInputNode x:
                return x.Streams.SelectMany(Supplementals);
            case StreamInputNode x:
                return x.GeneratedChildren;
        }

        return Array.Empty<IInputNode>();
    }
}
