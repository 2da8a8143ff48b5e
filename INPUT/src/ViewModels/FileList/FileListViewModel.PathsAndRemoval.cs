/*
 * Adds dropped or opened paths and file nodes to the file list, and removes nodes from it while
 * keeping the group tree, the flat node collections and the file loader in step. AddPaths sends
 * project files to a project load and zip archives to the zip handler. It then aggregates the
 * remaining paths into groups and places them at the root or inside a given group. Removal runs
 * through RemoveNode, which detaches the node from groups and stream relationships, and then
 * RemoveNodes, which clears converted-file links, updates the top-level collections and resends
 * affected files to the loader. RootNode, InputNodes, AllInputNodes and NodesChildren are the
 * shared state these methods edit.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Lib.Gps;
using INPUT.Lib.Indexing;
using INPUT.Lib.Messages;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Services;
using INPUT.Messages;
using INPUT.Projects;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;
using Telerik.Windows.Controls;
using Application = System.Windows.Application;

namespace INPUT.ViewModels.FileList;

public partial class FileListViewModel : ObservableRecipient,
										IFileList,
										IRecipient<ItemsReorderedMessage>,
										IRecipient<SendOutputToInputFileGroupMessage>,
										IRecipient<RequestInterrogateMessage>,
										IRecipient<AddFileMessage>,
										IRecipient<AddNodeMessage>,
										IRecipient<NodeExpandedMessage>,
										IRecipient<ProjectLoadedMessage>,
										IRecipient<InterrogateStateChangedMessage>,
										IRecipient<NodeSettingsUpdated>,
										IRecipient<RemoveSelectedItemsMessage>,
										IRecipient<FileListPathsDropped>,
										IRecipient<ExportSelectedItemsMessage>,
										IRecipient<ExportImageSequenceMessage>,
										IRecipient<UpdateWithLoadedFramesMessage>,
										IRecipient<RemoveNodeMessage>,
										IRecipient<RequestInterrogateParentMessage>,
										IRecipient<UnselectNodesMessage>,
										IRecipient<SelectNodesMessage>,
										IRecipient<AddRemoteFileNodesToFileListMessage>,
										IRecipient<ReplaceRemoteFileNodesMessage>,
										IRecipient<UploadSelectedItemsMessage>,
										IRecipient<SearchFilterChangedMessage>
{
	#region Public Methods

	/// <summary>
	/// Returns without adding anything when CheckForFilterResetAsync reports true. The zip task
	/// runs alongside the aggregation and is awaited only at the end, so the method does not finish
	/// before the zip handler does.
	/// </summary>
	public async Task AddPaths(ReadOnlyMemory<string> paths, FileGroupInputNode? group = null, int index = 0)
	{
		if (await CheckForFilterResetAsync().ConfigureAwait(false))
			return;

		// The first path with a project extension (case-insensitive) turns the whole call into a
		// project load, and every other path is ignored.
		foreach (var path in paths.ToEnumerable())
		{
			var file = new FileInfo(path);
			if (ProjectViewModel.AllExtensions.Contains(file.Extension, StringComparer.OrdinalIgnoreCase))
			{
				Messenger.Send(new LoadProjectMessage(file));
				return;
			}
		}

		// The zip match is on the exact, case-sensitive extension ".zip", unlike the project check
		// above, so "A.ZIP" goes to the aggregator instead.
		var zippedPath = paths.ToEnumerable().Where(p => new FileInfo(p) is { Extension: ".zip" }).ToList();
		var zipTask = _TaskRunner.RunAsync(async () =>
		{
			await _ZipHandler.AddPaths(zippedPath);
		});

		var result =await _FileAggregator.AggregateFiles(paths.ToEnumerable().Except(zippedPath), CancellationToken.None)
										 .ConfigureAwait(false);

		var groups = await _AggregatorConverter.ToGroups(result)
											   .ToListAsync()
											   .ConfigureAwait(false);

		if (group is null)
		{
			AddGroups(groups);
		}
		else
		{
			// A single unnamed group is unwrapped, so its children go straight into the target
			// group instead of nesting an unnamed group. Otherwise whole groups are inserted.
			IEnumerable<BaseInputNode> source = groups is not null && groups.Count == 1 && groups[0] is { Name: null or "" } singleGroup
				? singleGroup.Children
				: groups.AsEnumerable<BaseInputNode>();
			var children = source.ToList();

			// Inserting in reverse at a fixed index keeps the original order. For A, B, C at index
			// 2, C goes in first, B pushes it to 3, then A lands at 2, giving A, B, C.
			for (var i = children.Count - 1; i >= 0; i--)
			{
				group.Children.Insert(index, children[i]);
			}

			// Flattens every aggregated group, whether or not it was unwrapped, so nested files
			// are loaded too.
			SendNewFilesToFileLoader(groups.SelectMany(x => x.GetAllInputNodes())
										   .OfType<BaseFileInputNode>()
										   .ToList());
		}

		OnListStateChange(true);
		await Task.WhenAll(zipTask).ConfigureAwait(false);
	}

	public async Task AddChildren(IEnumerable<BaseFileInputNode> inputNodes, string? groupName = null)
	{
		// Reuses the input when it is already a read-only list, which avoids enumerating it twice.
		var files = inputNodes as IReadOnlyList<BaseInputNode> ?? inputNodes.ToList();
		if (files.Count == 0)
			return;

		// The IsRegistered checks matter because the toolkit messenger throws when the same
		// recipient registers twice for one message type.
		if (!_messenger.IsRegistered<JumpToLocationMessage>(this))
			_messenger.Register<JumpToLocationMessage>(this);
		if (!_messenger.IsRegistered<FileHasBeenConvertedMessage>(this))
			_messenger.Register<FileHasBeenConvertedMessage>(this);

		// Equals(object, object) compares names by value and lets a null groupName match a group
		// with a null Name. With no match, the files become top-level nodes.
		var groupNode = RootNode.FirstOrDefault(g => Equals(groupName, g.Name));
		if (groupNode is null)
		{
			AllInputNodes.AddRange(files);
			InputNodes.AddRange(files);
		}
		else
		{
			AllInputNodes.AddRange(files);
			groupNode.Children.AddRange(files);
		}

		Messenger.Send(new WorkingMessage(true));
	}
	
	public void RemoveNodes(IReadOnlyCollection<IInputNode> nodesIn, CancellationToken token = default)
	{
		if (nodesIn.Count == 0)
			return;
		
		// Distinct means a file reached through several selected ancestors is handled only once.
		var allNodes = nodesIn.SelectMany(x => x.GetAllInputNodes())
												 .Distinct()
												 .ToList();

		var fileNodes = allNodes.OfType<BaseFileInputNode>().ToList();
		// Markers and subclips contribute the file they belong to, so that file's converted-file
		// cache is checked too. Other node types yield null here and are filtered out below.
		var markers = allNodes.Select(x => (x as MarkerInputNode)?.Source);
		var subclips = allNodes.Select(x => (x as SubclipInputNode)?.ParentNode);
		var combined = fileNodes.Concat(markers).Concat(subclips).Where(x => x is not null).Distinct();
		var clearedGroups = ClearConvertedFileCache(combined.ToList());

		RecheckConvertedFiles(allNodes.ToList(), clearedGroups);

		// Only groups and streams are passed on, because OnNodeRemoved throws for any other type.
		foreach (var x in nodesIn.Where(n => n is FileGroupInputNode or StreamInputNode))
			OnNodeRemoved(x, clearedGroups);

		// The reload runs only if a directly passed node is loaded. It is not awaited, so the
		// caller returns before it ends.
		if (!nodesIn.Any(x => x.IsLoaded))
			return;

		IReadOnlyList<INodeData> allData = fileNodes.Select(x => x.GetData()).ToList();

		Task.Run(() => _FileLoader.LoadNodeData(allData, new FileLoaderSettings(), token));
	}

	#endregion

	#region Private Methods
	
	public void RemoveNode(IInputNode toRemove)
	{
		List<FileGroupInputNode> clearedGroups;

		if (toRemove is FileGroupInputNode)
		{
			// A group with no non-group descendants counts as empty. Removing it selects each
			// distinct root group that still has a direct non-group child, and signals work. A
			// group that holds files selects none.
			if (toRemove.GetAllInputNodes().FirstOrDefault(a=> a != toRemove && a is not FileGroupInputNode) is null)
			{
				//remove groups with no files from all groups;
				clearedGroups =  RootNode.GroupBy(g => g.Id)
									  .Select(g => g.First())
									  .Where(g=> g.Children.Any(x=> !(x is FileGroupInputNode)))
									  .ToList();

				Messenger.Send(new WorkingMessage(true));
			}
			else
				clearedGroups = new List<FileGroupInputNode>();
		}
		else
		{
			// When the node was generated by a stream, that stream is taken out of the list first,
			// so the re-evaluation sees only the remaining streams.
			var streamNodes = RootNode.SelectMany(x => x.GetAllDescendant<StreamInputNode>())
										   .ToList();

			var streamNode = streamNodes.FirstOrDefault(s => s.GeneratedChildren.Any(x => x.Id == toRemove.Id));
			if (streamNode is not null)
			{
				streamNodes.Remove(streamNode);
				NodeOperationsViewModel.ReEvaluateStreamRelationshipsAndTabs(new List<BaseInputNode>(), streamNode,
																		   InputNodes, NodesChildren, streamNodes,
																		   Messenger);
			}

			// This must run before RemoveFilesFromGroups, because afterwards no group has the node
			// as a direct child. These groups are reloaded without it below.
			clearedGroups = RootNode.GroupBy(g => g.Id)
					.Select(g => g.First())
					.Where(g=> g.Children.Any(c=> c.Id == toRemove.Id))
					.ToList();

			//remove from group
			RemoveFilesFromGroups(new List<IInputNode>()
			{
				toRemove
			});
		}

		// The order is: detach from groups, run the shared removal, reload the affected groups'
		// files, then save.
		RemoveNodes(new IInputNode[]
		           {
			           toRemove
		           });
		SendNewFilesToFileLoader(clearedGroups.SelectMany(x=> x.GetAllInputNodes().OfType<FileInputNode>()).ToList());

		SaveProject();
	}

	/// <summary>
	/// Removes each node from every root group and, recursively, from every nested group.
	/// </summary>
	private void RemoveFilesFromGroups(List<IInputNode> toRemove)
	{
		void RemoveFilesFromGroup(List<IInputNode> inputNode, FileGroupInputNode childNodeGroup)
		{
			// Removal comes before the loop, so the recursion never descends into a group that was
			// itself removed.
			childNodeGroup.Children.RemoveMany(inputNode);

			foreach (var childChildNode in childNodeGroup.Children)
			{
				if (childChildNode is FileGroupInputNode fileGroup)
				{
					RemoveFilesFromGroup(inputNode, fileGroup);
				}
			}
		}

		foreach (var childNode in RootNode)
		{
			foreach (var node in toRemove)
			{
				RemoveFilesFromGroup([node], childNode);
			}
		}
	}

	
	#endregion

	/// <summary>
	/// Returns one root group per Id, leaving out any group whose flattened nodes are only itself,
	/// that is, a group with no children.
	/// </summary>
	private IReadOnlyList<FileGroupInputNode> ClearConvertedFileCache(IReadOnlyCollection<BaseFileInputNode> files)
	{
		//clear cache based on source file
		foreach (var fileNode in files.OfType<FileInputNode>())
		{
			var index = fileNode.Index;
			// The candidate groups are the parents of every file passed in, not only of the
			// current one.
			IReadOnlyList<FileGroupInputNode> fileListGroups = files.Select(x => x.ParentNode).OfType<FileGroupInputNode>()
			                                                       .ToList();
			var futureFileListFiles = fileListGroups.SelectMany(x => x.Children)
			                                        .OfType<FileInputNode>()
			                                        .ToList();
			// The body goes on past these two checks only when every direct FileInputNode child of
			// those groups is this node and none of them shares its Index.
			if (futureFileListFiles.Any(x => x != fileNode))
				continue;
			if (!futureFileListFiles.All(x => x.Index != index))
				continue;

			// For each file inside this node, a sibling whose PreProcessConvertedFileName equals
			// that file's path (ordinal) has the name cleared.
			fileNode.GetAllInputNodes().ToList().ForEach(inputNode =>
			{
				if (inputNode is not FileInputNode fileInputNode)
					return;

				var convertedNode = fileListGroups.SelectMany(x => x.Children)
				                                  .OfType<FileInputNode>()
				                                  .Where(y => !string.IsNullOrEmpty(y.PreProcessConvertedFileName))
				                                  .FirstOrDefault(c => c.PreProcessConvertedFileName.Equals(fileInputNode.FilePath,
					                                  StringComparison.Ordinal));
				if (convertedNode is not null)
					convertedNode.PreProcessConvertedFileName = string.Empty;
			});
		}

		//remove groups with no files from all groups;
		return RootNode.GroupBy(g => g.Id)
		               .Select(g => g.First())
		               .Where(g => !(g.GetAllInputNodes().Count is 1 && g.GetAllInputNodes().First() == g))
		               .ToList();
	}

	/// <summary>
	/// Reloads removed files that carry a converted name. For each such file, it also reloads the
	/// first same-named file (ordinal) in any cleared group whose converted name is not the empty
	/// string.
	/// </summary>
	private void RecheckConvertedFiles(List<IInputNode> allNodes, IReadOnlyList<FileGroupInputNode> clearedGroups)
	{
		//if we remove a corrected file then continue to send to fileloader
		var convertedInGroups = (from x in allNodes.OfType<FileInputNode>()
		          where !string.IsNullOrEmpty(x.PreProcessConvertedFileName)
		          from fileGroup in clearedGroups
		          let fileInputNode = fileGroup.GetAllDescendant<FileInputNode>().Select(c => c)
		                                       .FirstOrDefault(y => y.Name.Equals(x.Name, StringComparison.Ordinal))
		          where fileInputNode is not null
		          where fileInputNode.PreProcessConvertedFileName != String.Empty
		          select fileInputNode).ToList();

		var convertedNodes = (from x in allNodes.OfType<FileInputNode>()
		          where !string.IsNullOrEmpty(x.PreProcessConvertedFileName)
		          select x).ToList();

		// Distinct stops a node found in both lists from being sent twice.
		var toRecheck = convertedNodes.Concat(convertedInGroups).Distinct().ToList();
		SendNewFilesToFileLoader(toRecheck);
	}

	private void OnNodeRemoved(IInputNode node, IReadOnlyList<FileGroupInputNode> clearedGroups)
	{
		switch (node)
		{
			case FileGroupInputNode:
				{
					BaseFileInputNode? toRemove = null;
					// For an enclosure group, the target is the package file whose metadata flag
					// equals "True" and whose expanded node Id equals this group's Id.
					if (node is FileGroupInputNode fgn && fgn.IsEnclosure)
					{
						const string packageMetadataKey = "IsPackageMetadata";
						toRemove = AllInputNodes
							.OfType<BaseFileInputNode>()  // all file types
							.FirstOrDefault(fi =>
								fi.NodeMetadata.Contains(packageMetadataKey) &&
								fi.NodeMetadata.Get<string>(packageMetadataKey) == Boolean.TrueString &&
								fi.NodeMetadata.Get<BaseInputNode.IdType>(PackageService.ExpandedNodeIdMetadataKey) == node.Id);
					}

					// The fallback tries file, folder and closed-caption nodes with the group's
					// Id, in that order. The node is removed from InputNodes here, but not from
					// AllInputNodes.
					if (toRemove is null)
					{
						toRemove = AllInputNodes.OfType<FileInputNode>().FirstOrDefault(t => t.Id == node.Id) as BaseFileInputNode ??
							AllInputNodes.OfType<FolderInputNode>().FirstOrDefault(t => t.Id == node.Id) as BaseFileInputNode ??
							AllInputNodes.OfType<ClosedCaptionInputNode>().FirstOrDefault(t => t.Id == node.Id);
					}

					if (toRemove is not null)
						InputNodes.Remove(toRemove);

					break;
				}
			case StreamInputNode sn:
				// IsIndexed is not true covers both false and null. The target group is the first
				// one holding a file whose FilePath is contained, case-insensitively, in the
				// stream's path.
				if (sn.GeneratedChildren.Any(i => i is BaseFileInputNode file && file.IsIndexed is not true))
				{
					var findFileInNodesChildren = NodesChildren.SelectMany(x => x.GetAllDescendant<FileGroupInputNode>()).ToList();
					var groupNode = findFileInNodesChildren.FirstOrDefault(a => a.GetAllDescendant<FileInputNode>()
																						.Any(b =>
																							sn.GetFileInputNode()
																							  .Path?.Contains(
																								  b.FilePath,
																								  StringComparison
																									 .OrdinalIgnoreCase) ==
																							true));

					if (groupNode is not null)
					{
						var child = groupNode.Children.FirstOrDefault(c => c.Id == node.Id);
						groupNode.Children.Remove(child);
					}
				}

				// Unlike groups, a stream is removed from all three collections.
				InputNodes.Remove(sn);
				AllInputNodes.Remove(sn);
				NodesChildren.Remove(sn);
				break;

			default: throw new ArgumentOutOfRangeException(nameof(node));
		}
	}

	public IEnumerable<IInputNode> GetAllInputNodes() => RootNode.SelectMany(f => f.GetAllInputNodes());

	/// <summary>
	/// Nothing awaits this task, so GetData runs on a pool thread after the method returns, and
	/// failures in LoadNodeData never reach the caller. An empty list is still passed to
	/// LoadNodeData.
	/// </summary>
	private void SendNewFilesToFileLoader(IReadOnlyList<BaseFileInputNode> files)
	{
		Task.Run(async () =>
		{
			List<INodeData> result = [];
			result.AddRange(files.Select(x => x.GetData()));
			await _FileLoader.LoadNodeData(result);
		});
	}
}
