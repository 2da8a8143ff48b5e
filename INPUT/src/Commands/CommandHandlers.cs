/*
 * Turns user actions into CommunityToolkit relay commands. Most commands send a messenger message
 * and, where the message can be awaited, wait for its recipient to finish. Image reports and frame
 * analysis call their services directly instead. Selection and search-filter messages update two
 * flags that decide which commands are enabled, and the matching commands are told to re-query
 * CanExecute. Outside design mode, the shared Default instance is resolved from the service
 * locator.
 */
using System.IO;
using System.Collections;
using System.Windows;
using System.Windows.Input;

using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Collections;
using INPUT.Converters;
using INPUT.Excel.FrameReporting;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Playlists;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.Views.Interrogate;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace INPUT.Commands;

public partial class CommandHandlers
	: ObservableRecipient,
	  IInterrogateCommands,
	  IRecipient<FileListSelectionChanged>,
	  IRecipient<SearchFilterChangedMessage>
{
	/// <summary>
	/// Set only by the FileListSelectionChanged handler and false until the first message arrives,
	/// so the export commands start disabled.
	/// </summary>
	bool _HasSelection;
	/// <summary>
	/// True while a search filter is set. It decides whether RemoveSelection or DeleteSelection is
	/// the enabled one.
	/// </summary>
	bool _IsFileListFiltered;

	/// <summary>
	/// In design mode this is null, so the designer never touches the service container.
	/// </summary>
	static public CommandHandlers Default { get; } = WpfMvvmExtensions.IsInDesignMode ? null! : Locator.GetRequiredService<CommandHandlers>();

	readonly IDispatcher _Dispatcher;

	readonly IOptionsMonitor<InterrogateSettings> _Settings;
	readonly ILogger<CommandHandlers> _Logger;
	readonly ITempFileManager _TempFileManager;
	readonly IFileList _FileList;
	readonly IImageReportService _ImageReportService;
	readonly IFrameReportBuilder _FrameAnalysis;

	public CommandHandlers(IDispatcher dispatcher, IMessenger messenger, ILogger<CommandHandlers> logger,
		IOptionsMonitor<InterrogateSettings> settings, ITempFileManager tempFileManager, IFileList fileList,
		IImageReportService imageReportService, IFrameReportBuilder frameAnalysis)
		: base(messenger)
	{
		_Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
		_Logger = logger ?? throw new ArgumentNullException(nameof(logger));
		_Settings = settings ?? throw new ArgumentNullException(nameof(settings));
		_TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
		_FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
		_ImageReportService = imageReportService ?? throw new ArgumentNullException(nameof(imageReportService));
		_FrameAnalysis = frameAnalysis ?? throw new ArgumentNullException(nameof(frameAnalysis));

		// Registers the handlers for both IRecipient interfaces. Messages sent before this
		// instance is constructed are not seen.
		Messenger.RegisterAll(this);
	}

	[RelayCommand]
	void RemoveAppendPdfItem(PdfNodeReference pdfNodeReference)
	{
		Messenger.Send(new RemoveAppendPdfItemMessage(pdfNodeReference));
	}

	/// <summary>
	/// AllowConcurrentExecutions lets repeated invocations overlap instead of disabling the command
	/// while one runs.
	/// </summary>
	[RelayCommand(CanExecute = nameof(CanExport), AllowConcurrentExecutions = true)]
	async Task ExportImageSequence()
	{
		var message = new ExportImageSequenceMessage();
		Messenger.Send(message);

		// The wait finishes when the recipient completes the message. With ConfigureAwait(false),
		// the rest may run off the UI thread.
		await message.WaitAsync().ConfigureAwait(false);
	}

	[RelayCommand(CanExecute = nameof(CanExport), AllowConcurrentExecutions = true)]
	async Task ExportSelection()
	{
		var message = new ExportSelectedItemsMessage();
		Messenger.Send(message);

		await message.WaitAsync().ConfigureAwait(false);
	}

	/// <summary>
	/// Concurrency is left at the toolkit default, so the command stays disabled while a report is
	/// being generated.
	/// </summary>
	[RelayCommand(CanExecute = nameof(CanExportImageReport))]
	async Task ExportImageSelection()
	{
		try
		{
			await _ImageReportService.GenerateImageReport().ConfigureAwait(false);
		}
		catch (Exception e)
		{
			// The failure is logged and swallowed, so the async command never ends in a faulted
			// state.
			_Logger.LogError(e, $"{nameof(ExportImageSelection)} Failed With");
		}
	}

	bool CanExport()
	{
		return _HasSelection;
	}

	/// <summary>
	/// Uses the same rule as CanExport. The selection handler notifies this command separately.
	/// </summary>
	bool CanExportImageReport()
	{
		return _HasSelection;
	}

	[RelayCommand]
	void SimpleCopy(string toCopy)
	{
		try
		{
			// Clipboard access can throw, for example when another process holds the clipboard.
			// That error is logged, not rethrown.
			Clipboard.SetText(toCopy, TextDataFormat.Text);
		}
		catch (Exception e)
		{
			_Logger.LogError(e, $"{nameof(SimpleCopy)} Failed With");
		}
	}

	[RelayCommand(CanExecute = nameof(CanExecuteRequestInterrogate))]
	async Task RequestInterrogate(BaseInputNode node)
	{
		if (node is null)
		{
			return;
		}

		// Holding Ctrl inverts the setting. A ResumePlayback of true with Ctrl held becomes false.
		var resumePlayback = _Settings.CurrentValue.ResumePlayback;
		if (Keyboard.Modifiers == ModifierKeys.Control)
		{
			resumePlayback = !resumePlayback;
		}

		// A narrative report is saved first and then rendered to a PDF with embedded data, before
		// the interrogate request goes out.
		if (node is NarrativeReportNode narrativeReport)
		{
			var saveMessage = new SaveReportMessage(narrativeReport);
			Messenger.Send(saveMessage);

			await saveMessage.WaitAsync().ConfigureAwait(false);

			// Each preview gets a new random directory, so reports with the same name do not write
			// to the same path.
			var pdfPath = Path.Combine(_TempFileManager.Root.NewRandomDirectory(null).FullName, node.Name + "");
			var pdfInfo = new PdfGenerationInfo(pdfPath) { EmbedData = true };

			var previewMessage = new PreviewReportMessage(narrativeReport, pdfInfo);
			Messenger.Send(previewMessage);

			await previewMessage.WaitAsync().ConfigureAwait(false);
		}

		// Narrative reports reach this point too, after their preview has completed.
		var request = new RequestInterrogateMessage(node, resumePlayback);

		// Non-PDF file nodes go out on a channel keyed by their content type, so only recipients
		// registered for that token receive them. Every other node goes on the default channel.
		if (node is FileInputNode fileItem and not PdfFileInputNode)
		{
			Messenger.Send(request, new ContentTypeToken(fileItem.ContentType));
		}
		else
		{
			Messenger.Send(request);
		}
	}

	/// <summary>
	/// A subtitle-only file is false, and so is null. A stream whose Types equal exactly
	/// Transcription is false. Everything else is true. This exact-equality test differs from the
	/// HasFlag test in CanExportMetadata.
	/// </summary>
	bool CanExecuteRequestInterrogate(BaseInputNode? node)
	{
		return node is FileInputNode fileNode
			? !fileNode.IsOnlySubtitles
			: node is not null && (node is not StreamInputNode streamNode || streamNode.Stream.Types != StreamTypes.Transcription);
	}

	[RelayCommand(AllowConcurrentExecutions = false)]
	async Task OpenNarrativeReport(BaseInputNode node)
	{
		if (node is not NarrativeReportNode narrativeReportNode)
		{
			return;
		}

		// The node is selected first, so recipients of the request see it as the current
		// selection.
		_FileList.SetSelectedNodes(new IInputNode[] { node });

		var message = new RequestReportMessage(narrativeReportNode);
		Messenger.Send(message);

		await message.WaitAsync().ConfigureAwait(false);
	}

	[RelayCommand]
	void RequestTabChange(Type? tabType)
	{
		if (tabType is null)
		{
			return;
		}

		Messenger.Send(new RequestTabChangeMessage(tabType));
	}

	bool CanJumpToTab => true;

	[RelayCommand(CanExecute = nameof(CanJumpToTab))]
	void JumpToTab(Type? tabType)
	{
		RequestTabChange(tabType);
	}

	[RelayCommand(CanExecute = nameof(CanSaveFrameAnalysis), AllowConcurrentExecutions = true)]
	async Task SaveFrameAnalysis(IList? nodes)
	{
		if (nodes is null)
		{
			return;
		}

		// Entries that are not INode are dropped, as are nodes whose data is not IInputNodeData.
		var inputNodeData = nodes.OfType<INode>()
			.Select(x => x.GetData())
			.OfType<IInputNodeData>()
			.ToList();

		// If nothing exportable remains, no export is started.
		if (inputNodeData.Count == 0)
		{
			return;
		}

		// CancellationToken.None means a running export cannot be cancelled from here.
		await _FrameAnalysis.ExportAnalysis(inputNodeData, CancellationToken.None).ConfigureAwait(false);
	}

	/// <summary>
	/// Applies the same filtering as SaveFrameAnalysis but keeps the sequence lazy. The builder
	/// decides whether it can be exported.
	/// </summary>
	private bool CanSaveFrameAnalysis(IList? nodes)
	{
		if (nodes is null)
		{
			return false;
		}

		var inputNodeData = nodes.OfType<INode>()
			.Select(x => x.GetData())
			.OfType<IInputNodeData>();

		return _FrameAnalysis.CanExport(inputNodeData);
	}

	/// <summary>
	/// The check runs on the flattened selection. It is true as soon as any node carries remote
	/// partner evidence data.
	/// </summary>
	private static bool CanRetryDownload(IList? nodes)
	{
		if (nodes is not null)
		{
			var selectedNodes = nodes.FlattenSelection();

			return selectedNodes.Any(x => x.GetData() is PartnerEvidenceRemoteNodeData);
		}

		return false;
	}

	[RelayCommand(CanExecute = nameof(CanExportMetadata), AllowConcurrentExecutions = false)]
	async Task ExportMetadata(IInputNode? inputNode)
	{
		try
		{
			// The message carries no node, so inputNode only decides whether the command runs.
			if (inputNode is null)
			{
				return;
			}

			var message = new ExportMetadataMessage();
			Messenger.Send(message);

			await message.WaitAsync().ConfigureAwait(false);
		}
		catch (Exception e)
		{
			_Logger.LogError(e, $"{nameof(ExportMetadata)} Failed With");
		}
	}

	/// <summary>
	/// For example, a stream flagged Transcription|Audio gives false. A node that is neither a file
	/// nor a stream falls back to the current list selection.
	/// </summary>
	bool CanExportMetadata(IInputNode? inputNode)
	{
		return inputNode switch
		{
			FileInputNode fileInputNode => !fileInputNode.IsOnlySubtitles,

			StreamInputNode streamInputNode => !streamInputNode.Stream.Types.HasFlag(StreamTypes.Transcription),

			null => false,

			_ => _FileList.GetSelectedNodes().Any(node => node is BaseFileInputNode or StreamInputNode),
		};
	}

	[RelayCommand(CanExecute = nameof(CanUploadSelection))]
	void UploadSelection()
	{
		Messenger.Send(new UploadSelectedItemsMessage());
	}

	bool CanUploadSelection()
	{
		// An empty selection makes All true, so the result is false. At least one node that is not
		// a marker, subclip or stream is required.
		return !_FileList.GetSelectedNodes().All(x => x is MarkerInputNode or SubclipInputNode or StreamInputNode);
	}

	[RelayCommand(CanExecute = nameof(CanRemoveSelection))]
	void RemoveSelection()
	{
		Messenger.Send(new RemoveSelectedItemsMessage());
	}

	bool CanRemoveSelection()
	{
		// This is the opposite of CanDeleteSelection, and both send the same message, so exactly
		// one of the two is enabled at a time.
		return _IsFileListFiltered;
	}

	[RelayCommand(CanExecute = nameof(CanDeleteSelection))]
	void DeleteSelection()
	{
		Messenger.Send(new RemoveSelectedItemsMessage());
	}

	bool CanDeleteSelection()
	{
		return !_IsFileListFiltered;
	}

	[RelayCommand]
	void RequestInterrogateParent(BaseInputNode? node)
	{
		if (node is null)
		{
			return;
		}

		Messenger.Send(new RequestInterrogateParentMessage(node));
	}

	[RelayCommand(CanExecute = nameof(CanRetryDownload))]
	async Task RetryDownload(IList? nodes)
	{
		if (nodes is null)
		{
			return;
		}

		// CanRetryDownload accepts any node type, but only FileInputNode is requeued here, so the
		// array can be empty.
		var selectedNodes = nodes.FlattenSelection();

		var requeueMessage = new RequeueRemoteNodeMessage(selectedNodes
			.OfType<FileInputNode>()
			.Where(x => x.GetData() is PartnerEvidenceRemoteNodeData)
			.ToArray());

		Messenger.Send(requeueMessage);

		await requeueMessage.WaitAsync().ConfigureAwait(false);
	}

	public void Receive(FileListSelectionChanged message)
	{
		// Only the commands listed below are asked to re-evaluate after this flag changes.
		_HasSelection = message.HasSelection;

		ExportSelectionCommand.NotifyCanExecuteChanged();
		ExportImageSelectionCommand.NotifyCanExecuteChanged();
		UploadSelectionCommand.NotifyCanExecuteChanged();
	}

	public void Receive(SearchFilterChangedMessage message)
	{
		_IsFileListFiltered = message.SearchFilter is not null;

		// These notifications go through _Dispatcher, unlike the ones in the selection handler.
		DeleteSelectionCommand.DispatchCanExecuteChanged(_Dispatcher);
		RemoveSelectionCommand.DispatchCanExecuteChanged(_Dispatcher);
	}

	[RelayCommand]
	public void AddToPlaylist()
	{
		// Groups are replaced by their children, and other nodes are wrapped in a one-item
		// collection. The query is deferred and runs only when the recipient enumerates it.
		var nodesToAdd = _FileList.GetSelectedNodes()
			.OfType<BaseInputNode>()
			.SelectMany(x => x is FileGroupInputNode group ? group.Children : new(null) { x });

		Messenger.Send(new ConfirmAddItemsToPlaylist(nodesToAdd));
	}
}
