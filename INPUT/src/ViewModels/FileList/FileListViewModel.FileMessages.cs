using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Extensions;
using INPUT.Collections;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Extensions;
using INPUT.Lib.Messages;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;
using INPUT.Views;
using INPUT.Views.Mapping;
using MahApps.Metro.Controls.Dialogs;

using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using Telerik.Windows;
using Telerik.Windows.Controls;


using FileGroupInputNode = INPUT.ViewModels.Nodes.FileGroupInputNode;
using FileInputNode = INPUT.ViewModels.Nodes.FileInputNode;

#region Resharper Disable

// ReSharper disable ArrangeAccessorOwnerBody
// ReSharper disable ArrangeObjectCreationWhenTypeEvident

#endregion

namespace INPUT.ViewModels.FileList;

public partial class FileListViewModel : IFileList, IRecipient<ItemsReorderedMessage>, IRecipient<SendOutputToInputFileGroupMessage>, IRecipient<RequestInterrogateMessage>, IRecipient<AddFileMessage>, IRecipient<AddNodeMessage>, IRecipient<NodeExpandedMessage>, IRecipient<ProjectLoadedMessage>, IRecipient<InterrogateStateChangedMessage>, IRecipient<NodeSettingsUpdated>, IRecipient<RemoveSelectedItemsMessage>, IRecipient<FileListPathsDropped>, IRecipient<ExportSelectedItemsMessage>, IRecipient<ExportImageSequenceMessage>, IRecipient<UpdateWithLoadedFramesMessage>, IRecipient<RemoveNodeMessage>, IRecipient<RequestInterrogateParentMessage>, IRecipient<UnselectNodesMessage>, IRecipient<SelectNodesMessage>, IRecipient<AddRemoteFileNodesToFileListMessage>, IRecipient<ReplaceRemoteFileNodesMessage>, IRecipient<UploadSelectedItemsMessage>, IRecipient<SearchFilterChangedMessage>
{
	/// <summary>
	/// Asks the user whether the filter should be cleared before an action takes place.
	/// </summary>
	/// <returns>True if the filter is still applied and the action should not take place; otherwise, false</returns>
	private async Task<bool> IsLiveCleared()
	{
		// Without an active filter there is nothing to ask, and the action may proceed.
		if (!IsFiltered)
			return false;

		var result = await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.FileList_IsFiltering_Title_Text),
			_StringLocalizer.GetString(LocalizationKey.FileList_IsFiltering_Message_Text), MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings { ColorScheme = MetroDialogColorScheme.Theme });

		// Any answer other than Affirmative, including a cancelled dialog, keeps the filter and
		// blocks the action.
		if (result != MessageDialogResult.Affirmative)
			return true;

		ClearFilterCommand.Execute(null);
		return false;
	}

	/// <summary>
	/// Adds the file first, so the node is in its group before date and location data are applied
	/// to it.
	/// </summary>
	public async void Receive(AddFileMessage message)
	{
		CalreroParseResult? parseResult = null;

		var fileNode = new FileInputNode(message.File.FullName, _StringLocalizer, Messenger) { OriginalFilePath = message.OriginalFileName };
		await AddFilesToFileGroup([fileNode], message.GroupName);

		OnListStateChange(true);

		parseResult = message.ParseResult;

		// A file without a parse result is still added; only the metadata step is skipped.
		if (parseResult is null)
			return;

		// Apply the parse result that came with the message to each stream and to the node.
		fileNode.Streams.ForEach(async (sn, _) => await sn.ApplySm01ParseResult(parseResult));
		// The per-stream calls above are not awaited by ForEach, so this date may be set before
		// those stream updates finish.
		await fileNode.SetNodeOriginalDateTime(parseResult).ConfigureAwait(false);
	}

	/// <summary>
	/// Handles frame-load completion; the deferral is held for the whole loop, so the sender is not
	/// released until every matching node has been updated.
	/// </summary>
	public async void Receive(UpdateWithLoadedFramesMessage message)
	{
		using var deferral = message.GetDeferral();

		// Passing true to Files is what brings nested files into the scan, so a node inside a
		// subgroup still gets its update.
		foreach (var fileNode in FileGroups.SelectMany(g => g.Files(true).OfType<FileInputNode>()))
		{
			// Only update the node the frames were loaded for
			if (fileNode.Index != message.Index && (fileNode.OriginalFilePath ?? fileNode.FilePath) != message.FilePath)
				continue;

			// Only fills in a missing date; a date already set, for example from a parse result at
			// add time, is not overwritten.
			if (fileNode is IHaveDateMetadata { OriginalDateTime: null })
				await fileNode.SetNodeOriginalDateTime();

			// Read once and copied to every stream, so all streams of the file share the node's
			// GPS index; when it is null the streams keep their own.
			var gpsIndex = fileNode.GpsIndex;
			if (gpsIndex is not null)
				fileNode.Streams.ForEach(stream => stream.GpsIndex = gpsIndex);

			// The fixups run in order, each awaited before the next.
			await FixupMarkers(fileNode, CancellationToken.None).ConfigureAwait(false);
			await FixupMarkedSections(fileNode, CancellationToken.None).ConfigureAwait(false);
			await FixupSubclips(fileNode, CancellationToken.None).ConfigureAwait(false);
		}
	}

	/// <summary>
	/// A frame that stood in before the index was loaded (a TempFrame) is swapped for the index's
	/// nearest frame when it has one; any other frame is kept.
	/// </summary>
	private static Lib.Models.Framing.Frame? FixupFrame(Lib.Indexing.IIndex index, Lib.Models.Framing.Frame? frame)
		=> frame is Lib.Indexing.TempFrame tempFrame ? index.GetNearestFrame(tempFrame) ?? frame : frame;

	/// <summary>
	/// The markers taken from the file get their source frame from the loaded index.
	/// </summary>
	private Task FixupMarkers(FileInputNode fileNode, CancellationToken token)
	{
		if (fileNode.Index is not { } index)
			return Task.CompletedTask;

		foreach (var marker in FileListMixins.GetAllInputNodes(this).OfType<MarkerInputNode>().ToList())
			if (ReferenceEquals(this.GetFileInputNodeFromMarkerInputNode(marker), fileNode))
				marker.SourceFrame = FixupFrame(index, marker.SourceFrame)!;

		return Task.CompletedTask;
	}

	/// <summary>
	/// The file's mark-in and mark-out frames are taken from the loaded index.
	/// </summary>
	private Task FixupMarkedSections(FileInputNode fileNode, CancellationToken token)
	{
		if (fileNode.Index is not { } index)
			return Task.CompletedTask;

		foreach (var section in fileNode.MarkedSections)
		{
			if (section.MarkIn is { } markIn)
			{
				markIn.KeyFrame = FixupFrame(index, markIn.KeyFrame)!;
				markIn.MarkedFrame = FixupFrame(index, markIn.MarkedFrame)!;
			}

			section.MarkOut = FixupFrame(index, section.MarkOut)!;
		}

		return Task.CompletedTask;
	}

	/// <summary>
	/// The subclips cut from the file take their frames from the loaded index.
	/// </summary>
	private Task FixupSubclips(FileInputNode fileNode, CancellationToken token)
	{
		if (fileNode.Index is not { } index)
			return Task.CompletedTask;

		foreach (var subclipNode in FileListMixins.GetAllInputNodes(this).OfType<SubclipInputNode>().ToList())
			if (subclipNode.Subclip is { } subclip && ReferenceEquals(this.GetFileInputNodeFromSubclip(subclipNode), fileNode))
				subclipNode.Subclip = subclip with
				{
					StartingKeyFrame = FixupFrame(index, subclip.StartingKeyFrame)!,
					StartingFrame = FixupFrame(index, subclip.StartingFrame)!,
					EndingFrame = FixupFrame(index, subclip.EndingFrame)!
				};

		return Task.CompletedTask;
	}

	public async void Receive(AddNodeMessage message)
	{
		// A source-derived node with no group name goes under its source stream instead of a file
		// group.
		if (message.Node is IHaveSourceNode sourceNode && string.IsNullOrWhiteSpace(message.GroupName))
			AddGeneratedChildToStream(sourceNode);
		else
			await AddFilesToFileGroup([message.Node], message.GroupName);

		// make sure to expand any parents
		foreach (var node in this.GetAllParents(message.Node).OfType<BaseInputNode>())
			node.IsItemExpanded = true;

		// Runs for both paths, after the parents are expanded.
		OnListStateChange(true);
	}
}
