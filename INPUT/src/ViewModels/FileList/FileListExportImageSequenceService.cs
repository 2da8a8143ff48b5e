/*
 * Exports the selected inputs as an image sequence by feeding them into one ffmpeg output node set
 * to the BMP codec. FileListExportServiceBase calls these overrides to do the work. They create
 * the progress job through the injected factory and keep only nodes that produce video or images.
 * They also build and configure the output node and connect the kept nodes to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using INPUT.Interfaces;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using INPUT.ViewModels.Nodes;
using INPUT.Execution;
using INPUT.ViewModels.Workflows;
using INPUT.Lib.NodeData;
using INPUT.Lib;

namespace INPUT.ViewModels.FileList;

public class FileListExportImageSequenceService : FileListExportServiceBase, IFileListExportImageSequenceService
{
	private readonly Func<CancellationManager, ExportImageSequenceJob> _ImageSequenceSelectionFactory;

	public FileListExportImageSequenceService(
		Func<CancellationManager, ExportImageSequenceJob> imageSequenceSelectionFactory,
		IDialogService dialogService,
		ILocalizer stringLocalizer,
		IServiceProvider serviceProvider,
		Lazy<IExecutionGraphService> executionGraphService,
		IWorkflowHistory workflowHistory,
		ILogger<FileListExportServiceBase> logger
	)
		: base(dialogService, stringLocalizer, serviceProvider, executionGraphService, workflowHistory, logger)
	{
		ArgumentNullException.ThrowIfNull(imageSequenceSelectionFactory);
		_ImageSequenceSelectionFactory = imageSequenceSelectionFactory;
	}

	public override ProgressItem GetProgressItem( CancellationManager cancellation )
	{
		// Each call makes a new job tied to the given cancellation manager.
		return _ImageSequenceSelectionFactory(cancellation);
	}

	protected override ExportContents DescribeExport(IReadOnlyList<IInputNode> nodes)
	{
		return new ExportContents()
		{
			Nodes = [.. nodes.Where(x => x.OutputTypes.HasFlag(NodeDataTypes.Video) || x.OutputTypes.HasFlag(NodeDataTypes.Image))]
		};
	}

	protected override INode SetupOutput( IEnumerable<IInputNode> nodes, FfmpegOutputNode outputNode )
	{
		var destination = outputNode;
		// Existing inputs are cleared so that only the nodes passed to this call feed the output.
		if (destination?.Inputs is { } inputs)
		{
			inputs.Clear();
		}

		foreach (var node in nodes)
		{
			// Every node is linked to the same destination, so one output receives all of them.
			node.LinkOutputTo(destination);
		}

		return destination;
	}

	protected override async Task<bool> ShowSettings( FfmpegOutputNode outputNode )
	{
		await outputNode.ShowSettings().ConfigureAwait(false);
		// This returns true once the settings display finishes, without looking at what was
		// chosen.
		return true;
	}

	protected override FfmpegOutputNode GetOutputNode()
	{
		// ActivatorUtilities fills the node's constructor dependencies from the service provider.
		var output = ActivatorUtilities.CreateInstance<FfmpegOutputNode>(ServiceProvider);
		output.OutputCodec = Lib.NodeData.OutputCodec.Bmp;
		output.SetDefaultValues();
		return output;
	}
}
