/*
 * Rewrites the execution graph so that several file inputs feeding a concatenate node become one
 * input node that reads a concat file list. This happens only when CanRewriteGraph accepts the
 * inputs and the demuxer service reports they share a codec. A concatenate node with one input or
 * none is simply removed. Nodes that fail the checks are left as they are.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using System.IO;

using ExecutionContext = INPUT.Lib.Execution.ExecutionContext;

namespace INPUT.Lib.Execution.Steps;

public class RewriteStitchGraphStep : StitchTogetherRewriteStepBase
{
	public RewriteStitchGraphStep(ExecutionGraph graph, ITempFileManager tempFileManager, IConcatenateDemuxerService demuxerService)
		: base(graph)
	{
		TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
		DemuxerService = demuxerService ?? throw new ArgumentNullException(nameof(demuxerService));
	}

	private ITempFileManager TempFileManager { get; }
	private IConcatenateDemuxerService DemuxerService { get; }

	protected override Task ExecuteImpl(ExecutionContext context)
	{
		// ToList takes a snapshot of the matches, because the loop adds and removes nodes in Graph
		// while iterating.
		foreach (ConcatenateNodeData concatenateNode in Graph.OfType<ConcatenateNodeData>().ToList())
		{
			List<IInputNodeData> inputItems = Graph.GetAllPreviousItems(concatenateNode).OfType<IInputNodeData>().ToList();

			if (inputItems.Count <= 1)
			{
				Graph.Remove(concatenateNode);
				continue;
			}

			if (CanRewriteGraph(inputItems, out INodeData? parallelNode, out IReadOnlyList<FileInputNodeData>? files) &&
				DemuxerService.FilesAreTheSameCodec(files))
			{
				FileInputNodeData original = (FileInputNodeData)inputItems[0];

				// The new node copies settings, metadata and state from the first input, and takes
				// the list file path returned by CreateConcatenateSource.
				ConcatenateInputNodeData node = new(original.Source, original.Name, CreateConcatenateSource(inputItems.OfType<FileInputNodeData>()), original.ForceInputCodec, original.InputFrameRate, original.OutputTypes, original.NodeMetadata, original.State, original.PreviewImage)
				{
					Input = inputItems[0]
				};

				// The list file is registered with the context for cleanup.
				context.AddCleanup(new FileInfo(node.FilePath));

				Graph.Add(node);

				Graph.Connect(node, parallelNode);

				inputItems.ForEach(x => Graph.Remove(x, false));

				// The inputs and the concatenate node are removed only after the new node is
				// connected to parallelNode.
				Graph.Remove(concatenateNode);
			}
		}

		return Task.CompletedTask;
	}

	private string CreateConcatenateSource(IEnumerable<FileInputNodeData> files)
	{
		string fileListLocation = new DirectoryInfo(TempFileManager.GetTempDirectory()).NewRandomFile().FullName;
		using StreamWriter writer = File.CreateText(fileListLocation);

		foreach (FileInputNodeData file in files)
		{
			if (file?.FileInfo?.SourceFilePath is { } path)
			{
				// Single quotes are escaped for the concat list format, so O'Brien.mp4 is written
				// as file 'O'\''Brien.mp4'. Inputs without a source path are skipped.
				writer.WriteLine($"file '{path.Replace("'", @"'\''")}'");
			}
		}

		return fileListLocation;
	}
}
