/*
 * Downloads partner evidence in the background. Message handlers resolve each remote node's
 * evidence record, assign local file paths, check free disk space and push the nodes onto a
 * channel. Three worker loops read from that channel and fetch, for each node, the media file, its
 * completed eforms and its transcript. A concurrent set tracks the nodes in flight, so a node is
 * queued only once and a completion message goes out when the last one finishes. The chosen
 * download folder is cached in a property and cleared to make the user pick again.
 */
using Norderio.Partner.Api.Client;
using Norderio.Partner.Api.Client.Eforms.Model;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Shared.Utility;
using Norderio.Partner.Api.Client.Transcription.Model;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.Converters;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services.OS;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using CasesLog = INPUT.ViewModels.Cases.Log;
using EvidenceLog = INPUT.ViewModels.Evidence.Log;

namespace INPUT.Services.PartnerApi;

/// <summary>
/// The service registers itself for messages only once it starts executing, so messages sent before
/// start-up are not received.
/// </summary>
public class EvidenceDownloadService : BackgroundService, IRecipient<DownloadPartnerEvidenceMessage>, IRecipient<RequeueRemoteNodeMessage>
{
	private readonly IMessenger                    _messenger;
	private readonly IPartnerClient                _partnerClient;
	private readonly ILocalizer                    _localizer;
	private readonly IDialogService                _dialogService;
	private readonly IDriveSpaceProvider           _driveSpaceProvider;
	private readonly IStreamingLocator             _streamingLocator;
	private readonly IAuthenticationProvider       _authProvider;
	private readonly ILogger<EvidenceDownloadService> _logger;

	public EvidenceDownloadService(
		IMessenger                    messenger,
		IPartnerClient                evidenceClient,
		ILocalizer                    localizer,
		IDialogService                dialogService,
		IDriveSpaceProvider           driveSpaceProvider,
		IStreamingLocator             streamingLocator,
		IAuthenticationProvider       authProvider,
		ILogger<EvidenceDownloadService> logger)
	{
		_messenger          = messenger;
		_partnerClient      = evidenceClient;
		_localizer          = localizer;
		_dialogService      = dialogService;
		_driveSpaceProvider = driveSpaceProvider;
		_streamingLocator   = streamingLocator;
		_authProvider       = authProvider;
		_logger             = logger;

		QueuedItems = [];
		Queue       = Channel.CreateUnbounded<FileInputNode>();
	}

	/// <summary>
	/// Used as a set of nodes that are queued or downloading; the byte value is ignored.
	/// </summary>
	private ConcurrentDictionary<FileInputNode, byte>   QueuedItems { get; }
	/// <summary>
	/// The channel is unbounded, so a write fails only after the writer is completed.
	/// </summary>
	private Channel<FileInputNode>                      Queue       { get; }

	/// <summary>
	/// This is cached after the first prompt. The disk check sets it to null so that the next
	/// lookup asks the user again.
	/// </summary>
	public DirectoryInfo? EvidenceDownloadDirectory { get; set; }

	// ── Execute ───────────────────────────────────────────────────────────────

	protected override async Task ExecuteAsync(CancellationToken stoppingToken)
	{
		_messenger.RegisterAll(this);

		try
		{
			// Three workers share one reader, so at most three nodes download at the same time;
			// cancelling the stopping token ends them quietly.
			await Task.WhenAll(Enumerable.Range(1, 3)
					.Select(_ => DownloadWorker(stoppingToken)))
				.ConfigureAwait(false);
		}
		catch (AggregateException)
		{
		}
		catch (OperationCanceledException)
		{
		}
	}

	private async Task DownloadWorker(CancellationToken stoppingToken)
	{
		var reader = Queue.Reader;

		// With several readers, another worker can take the item between the wait and the read;
		// the read then waits for the next item.
		while (await reader.WaitToReadAsync(stoppingToken)
				.ConfigureAwait(false) &&
			await reader.ReadAsync(stoppingToken)
				.ConfigureAwait(false) is { } node)
		{
			stoppingToken.ThrowIfCancellationRequested();

			try
			{
				// Status is a flag set: Pending is swapped for Active here, and Active for
				// Complete afterwards, while per-stage success flags from earlier attempts are
				// kept.
				node.DownloadStatus &= ~RemoteNodeDownloadStatuses.Pending;
				node.DownloadStatus |= RemoteNodeDownloadStatuses.Active;

				await Download(node, stoppingToken)
					.ConfigureAwait(false);

				node.DownloadStatus &= ~RemoteNodeDownloadStatuses.Active;
				node.DownloadStatus |= RemoteNodeDownloadStatuses.Complete;

				// On success the remote node is swapped for a local one. The finally block still
				// runs after the continue, so the node leaves the in-flight set either way.
				if (!node.DownloadStatus.HasFailure() &&
					PathHelper.TryGetInfo(node.FilePath, out var fsInfo))
				{
					_messenger.Send(new ReplaceRemoteFileNodesMessage(fsInfo.FullName, node.Name, node));
					continue;
				}

				// Clearing the path means a requeue assigns it again, because no file exists at an
				// empty path.
				node.FilePath = string.Empty;

				await _dialogService.ShowMessageAsync(
						_localizer.GetString(LocalizationKey.CaseItemsListViewModel_ErrorDownloadingEvidenceFile_Title),
						string.Format(CultureInfo.InvariantCulture,
							_localizer.GetString(LocalizationKey.FileDownload_ErrorMessage_Text), node.Name))
					.ConfigureAwait(false);
			}
			finally
			{
				// The completion message is sent only by the worker whose removal empties the set.
				if (QueuedItems.TryRemove(node, out _))
					if (QueuedItems.IsEmpty)
						_messenger.Send<EvidenceDownloadQueueCompletedMessage>();
			}
		}
	}

	// ── Queue management ──────────────────────────────────────────────────────

	private DirectoryInfo? GetDirectory()
	{
		if (EvidenceDownloadDirectory is not null)
			return EvidenceDownloadDirectory;

		return EvidenceDownloadDirectory = _dialogService.GetDirectoryFromUser();
	}

	private async Task<bool> EnqueueRemoteNodeForDownload(IEnumerable<FileInputNode> nodes)
	{
		// An empty batch, or no folder from the user, queues nothing and returns false, so the
		// caller does not add the nodes to the file list.
		if (!nodes.Any() || GetDirectory() is not { } mediaDirectory)
			return false;

		// Each node is paired with its evidence record; nodes without partner evidence data get a
		// null record.
		var nodesList = await nodes.ToList()
			.ToAsyncEnumerable()
			.SelectAwait(async n => n.GetData() is PartnerEvidenceRemoteNodeData nodeData
				? (n, data: await _streamingLocator.GetEvidenceInfo(
					(EcomEvidenceReference)nodeData,
					CancellationToken.None)
				.ConfigureAwait(false))
				: (n, data: default(EcomEvidenceReference?)))
			.ToListAsync()
			.ConfigureAwait(false);

		// A .cvip project file is handled on its own: it is fetched directly, bypassing the queue,
		// and then loaded as a project. The other nodes in the batch are not queued.
		if (nodesList.FirstOrDefault(p => p.n.Name.EndsWith(".cvip", StringComparison.InvariantCultureIgnoreCase))
			is { n: { } cvipNode, data: { } ecomEvidence })
		{
			// For example, media folder D:\Ev, evidence id g and node "a.cvip" give
			// D:\Ev\g\a.cvip.
			var file = new FileInfo(Path.Combine(
				mediaDirectory.FullName, ecomEvidence.EvidenceId.ToString(), cvipNode.Name));

			cvipNode.FilePath = file.FullName;

			if (!file.Exists)
			{
				file.Directory?.Create();
				await Download(cvipNode, CancellationToken.None)
					.ConfigureAwait(false);
			}

			_messenger.Send<StartedDownloadOfCaseEvidenceMessage>();
			_messenger.Send(new LoadProjectMessage(file));
			return false;
		}

		void SetDownloadPaths(DirectoryInfo directory)
		{
			foreach (var x in nodesList.Where(x => !File.Exists(x.n.FilePath)))
			{
				if (x.data is not { OriginalFileId: { } id, Name: { } name })
					continue;

				// The local name is the original file id, an underscore and the evidence name, so
				// files with the same name but different ids do not collide.
				x.n.FilePath = Path.Combine(directory.FullName, $"{id}_{name}");
			}
		}
		SetDownloadPaths(mediaDirectory);

		var queuedFiles = QueuedItems.Keys.Select(qn => qn.FilePath);

		// Only files that still have to be fetched count toward the space check. Duplicates by
		// original file id are counted once, and paths already in the queue are skipped.
		var filteredList = nodesList.Where(x => !File.Exists(x.n.FilePath))
			.GroupBy(x => x.data?.OriginalFileId)
			.Select(g => g.First())
			.Where(x => !queuedFiles.Contains(x.n.FilePath));

		if (!await CheckDiskAsync(filteredList)
			.ConfigureAwait(false))
			return false;

		// A retry in the disk check can have the user choose another folder; the paths set above
		// then move to it.
		if (EvidenceDownloadDirectory is { } chosenDirectory && chosenDirectory.FullName != mediaDirectory.FullName)
			SetDownloadPaths(chosenDirectory);

		foreach (var x in nodesList)
		{
			// Every node in the batch is offered to the queue, not only the filtered ones. A node
			// already in flight is skipped, and one whose file exists completes without
			// transferring the file again.
			if (!QueuedItems.TryAdd(x.n, 0))
				continue;

			if (!Queue.Writer.TryWrite(x.n))
				continue;

			x.n.DownloadStatus |= RemoteNodeDownloadStatuses.Pending;
		}

		return true;
	}

	// ── Download ──────────────────────────────────────────────────────────────

	private async Task Download(FileInputNode node, CancellationToken token)
	{
		if (node.GetData() is not PartnerEvidenceRemoteNodeData nodeData)
			return;

		if (await _streamingLocator.GetEvidenceInfo((EcomEvidenceReference)nodeData, token)
				.ConfigureAwait(false) is not { PartnerId: { } agencyId } evidence)
			return;

		var evidenceId = evidence.EvidenceId;

		// Each stage runs only if its success flag is unset, so a requeued node repeats just the
		// stages that did not succeed.
		if (!node.DownloadStatus.HasFlag(RemoteNodeDownloadStatuses.FileSuccess))
			await DownloadFile(node, evidence, token)
				.ConfigureAwait(false);

		if (!node.DownloadStatus.HasFlag(RemoteNodeDownloadStatuses.FormSuccess))
			await DownloadEforms(node, agencyId, evidenceId, token)
				.ConfigureAwait(false);

		if (!node.DownloadStatus.HasFlag(RemoteNodeDownloadStatuses.TranscriptSuccess))
			await DownloadTranscripts(node, agencyId, evidenceId, token)
				.ConfigureAwait(false);
	}

	private async Task DownloadFile(FileInputNode node, EcomEvidenceReference evidence, CancellationToken token)
	{
		void UpdateProgress(double update)
		{
			// A reported fraction of 0.375 becomes 37; the cast truncates.
			node.Progress = (int)(update * 100);
		}

		if (evidence.OriginalFileId is not { } fileId || !evidence.IsValid)
		{
			// Missing or invalid evidence resets the status to None, which also drops the Active
			// flag the worker set.
			node.DownloadStatus = RemoteNodeDownloadStatuses.None;
			return;
		}

		var localPath = new FileInfo(node.FilePath);

		try
		{
			localPath.Refresh();

			// If an entry already exists at the path, the transfer is skipped and the stage still
			// counts as successful.
			if (!PathHelper.TryGetInfo(localPath.FullName, out _))
			{
				node.IsActive = true;

				// The stream is disposed when this block is left, including when an exception is
				// thrown, so the catch can delete the file.
				using var fileStream = localPath.Create();

				await _partnerClient.Evidence.Discover.DownloadEvidenceFileAsync(
						evidence.PartnerId!.Value,
						evidence.EvidenceId,
						fileId,
						fileStream,
						new SimpleProgress<double>(UpdateProgress),
						token)
					.ConfigureAwait(false);
			}

			node.DownloadStatus |= RemoteNodeDownloadStatuses.FileSuccess;
		}
		catch (Exception ex)
		{
			// A partial file is removed so that a later attempt does not treat it as complete.
			// FileSuccess stays unset, so a requeue retries the file.
			if (localPath.Exists)
				localPath.Delete();

			CasesLog.ErrorDownloadingEvidenceFile(
				_logger, fileId, evidence.EvidenceId, evidence.PartnerId!.Value, ex);
		}
		finally
		{
			node.IsActive = false;
		}
	}

	private async Task DownloadEforms(FileInputNode node, Guid agencyId, Guid evidenceId, CancellationToken token)
	{
		if (GetDirectory() is not { } mediaDirectory)
		{
			EvidenceLog.ErrorRetrievingListOfEforms(
				_logger, evidenceId, agencyId,
				new InvalidOperationException(Strings.CaseItemsListViewModel_InvalidMediaDirectory_Exception));
			return;
		}

		ListCompletedForms200Response listCompletedForms;

		try
		{
			listCompletedForms = await _partnerClient.Eforms.Discover
				.ListCompletedFormsAsync(agencyId, evidenceId, token)
				.ConfigureAwait(false);
		}
		catch (Exception ex)
		{
			EvidenceLog.ErrorRetrievingListOfEforms(_logger, evidenceId, agencyId, ex);
			// A failed listing is logged but marked as done, so a requeue does not retry the
			// forms.
			node.DownloadStatus |= RemoteNodeDownloadStatuses.FormSuccess;
			return;
		}

		// Maps each completed form to its picture; the picture stays null when fetching it raises
		// an API error, and the form is then kept as fields only.
		var forms3 = new Dictionary<Eform, Picture?>();

		foreach (var eform in listCompletedForms.CompletedForms)
		{
			forms3.Add(eform, null);

			try
			{
				var response2 = await _partnerClient.Eforms.Discover
					.GetCompletedFormAsync(agencyId, eform.CompletedFormId, evidenceId, token)
					.ConfigureAwait(false);

				forms3[eform] = response2.Picture;
			}
			catch (ApiException ex)
			{
				EvidenceLog.ErrorDownloadingCertificateMedia(_logger, eform.CompletedFormId, agencyId, ex);
			}
		}

		var formList = new List<NorderioEform>();

		foreach ((var eform, var picture) in forms3)
		{
			string? filePath = null;
			var     formType = GetFormType(picture);

			if (picture is not null)
			{
				var id   = eform.CompletedFormId;
				var name = id.ToString();
				// Pictures go straight into the media folder, named by completed form id, not into
				// a per-evidence subfolder.
				filePath = Path.Combine(mediaDirectory.FullName, name);
				var file = new FileInfo(filePath);
				try
				{
					if (!file.Exists)
					{
						using var fileStream = file.Create();
						await fileStream.WriteAsync(picture.GetFileDataByteArray(), token)
							.ConfigureAwait(false);
					}
				}
				catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
				{
					// A partly written image is removed, else a requeue would reuse it. FormSuccess
					// stays unset, so the node is reported as failed and a requeue retries the forms.
					File.Delete(filePath);
					EvidenceLog.ErrorDownloadingCertificateMedia(_logger, id, agencyId, ex);
					return;
				}
			}

			// An empty field list is stored as null. ContentPath is null when there is no picture.
			var form = new NorderioEform(eform.CompletedFormId, eform.TemplateId, eform.TemplateName)
			{
				Fields = eform.Fields?.Count > 0 ? eform.Fields : null,
				ContentType = picture?.ContentType,
				ContentPath = filePath,
				FormType = formType,
			};

			// For example, content type "application/pdf" gives Pdf, "image/png" gives Image, and
			// no picture gives Fields.
			static FormType GetFormType(Picture? mediaData)
			{
				if (mediaData is null)
					return FormType.Fields;

				string? contentType = mediaData.ContentType;

				if (contentType?.Contains("pdf", StringComparison.InvariantCultureIgnoreCase) == true)
					return FormType.Pdf;

				return FormType.Image;
			}

			formList.Add(form);
		}

		// Replaces the node's forms with the new list, including forms whose picture could not be
		// fetched.
		node.EForms = formList;

		node.DownloadStatus |= RemoteNodeDownloadStatuses.FormSuccess;
	}

	private async Task DownloadTranscripts(FileInputNode node, Guid agencyId, Guid evidenceId, CancellationToken token)
	{
		// The flag is set before the request, so a failed transcript fetch is only logged and is
		// not retried on requeue.
		node.DownloadStatus |= RemoteNodeDownloadStatuses.TranscriptSuccess;

		try
		{
			var response = await _partnerClient.Transcription.Discover.GetTranscriptionAsync(
					evidenceId, agencyId, token)
				.ConfigureAwait(false);

			node.Transcript = response.Data;
		}
		catch (Exception ex)
		{
			EvidenceLog.ErrorDownloadingTranscript(_logger, evidenceId, agencyId, ex);
			return;
		}
	}

	// ── IRecipient implementations ────────────────────────────────────────────

	async void IRecipient<DownloadPartnerEvidenceMessage>.Receive(DownloadPartnerEvidenceMessage message)
	{
		// The deferral is held until the handler finishes, including after the awaits.
		using var _ = message.GetDeferral();

		try
		{
			// The handler is async void, so any exception is caught and logged here rather than
			// escaping the handler.
			if (await EnqueueRemoteNodeForDownload(message.FileGroups
				    .SelectMany(FileListMixins.GetAllInputNodes)
				    .OfType<FileInputNode>())
				.ConfigureAwait(false))
			{
				_messenger.Send(new AddRemoteFileNodesToFileListMessage(message.FileGroups));
				_messenger.Send<StartedDownloadOfCaseEvidenceMessage>();
			}
		}
		catch
		(Exception ex)
		{
			_logger.LogError(ex, "Unexpected error while queuing remote evidence for download");
		}
	}
	
	async void IRecipient<RequeueRemoteNodeMessage>.Receive(RequeueRemoteNodeMessage message)
	{
		using var _ = message.GetDeferral();

		var authResult = await _authProvider.GetAuthResult(CancellationToken.None).ConfigureAwait(false);
		// Without an authenticated result carrying an agency id, the requeue is ignored; the
		// result of enqueuing is not used.
		if (authResult is null || authResult.AgencyId is null)
			return;

		await EnqueueRemoteNodeForDownload(
			message.Nodes) .ConfigureAwait(false);
	}

	// ── Disk check ────────────────────────────────────────────────────────────

	private async Task<bool> CheckDiskAsync(
		IEnumerable<(FileInputNode n, EcomEvidenceReference? data)> nodes)
	{
		// Records with a null size, or nodes without a record, count as zero bytes.
		var totalSize = nodes.Sum(x => x.data?.Size ?? 0);
		// The loop runs while a folder with a non-empty path and a drive root is available. When
		// the prompt yields no folder, the loop ends and the check fails.
		while (GetDirectory() is { FullName.Length: > 0 } info &&
			Path.GetPathRoot(info.FullName) is { } path)
		{
			MessageDialogResult result;

			if (_driveSpaceProvider.Exists(path))
			{
				var free = _driveSpaceProvider.GetFreeBytes(path);
				// The comparison is strict: for example, 8 GB free for 8 GB of files is treated as
				// too little.
				if (free > totalSize)
					return true;

				// Clearing the cached folder makes the next loop pass prompt for a new one after
				// the user confirms.
				EvidenceDownloadDirectory = null;

				result = await _dialogService.ShowMessageAsync(
						_localizer.GetString(LocalizationKey.CaseItemsListViewModel_InsufficientDiskSpaceForDownload_Title),
						_localizer.GetString(LocalizationKey.CaseItemsListViewModel_InsufficientDiskSpaceForDownload_Message,
							new object[]
							{
								FileSizeToLabelledStringConverter.StrFormatByteSize(free),
								FileSizeToLabelledStringConverter.StrFormatByteSize(totalSize)
							}),
						MessageDialogStyle.AffirmativeAndNegative,
						null)
					.ConfigureAwait(true);
			}
			else
			{
				EvidenceDownloadDirectory = null;

				result = await _dialogService.ShowMessageAsync(
						_localizer.GetString(LocalizationKey.CaseItemsListViewModel_DownloadDirectoryDoesIsInvalid_Title),
						_localizer.GetString(LocalizationKey.CaseItemsListViewModel_DownloadDirectoryDoesIsInvalid_Message,
							new object[] { info.FullName }),
						MessageDialogStyle.AffirmativeAndNegative,
						null)
					.ConfigureAwait(true);
			}

			// Any answer other than Affirmative abandons the download and returns false.
			if (result != MessageDialogResult.Affirmative)
				break;
		}

		return false;
	}
}
