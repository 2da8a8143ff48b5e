/*
 * Uploads evidence files to the partner API through a background queue that handles one item at a
 * time. Items come in through Enqueue or an UploadPartnerEvidenceMessage and are stored in both a
 * concurrent set and an unbounded single-reader channel. ExecuteAsync reads the channel and calls
 * Upload for each item, records any failure, then removes and completes the item. It sends a
 * completion message whenever the set empties. Upload stages a file (a built aggregate, a zip, or
 * the node's own path), posts it with metadata, and can store the evidence id and link it to a
 * case and folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Evidence.Api;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared.Utility;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Messages;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels;
using INPUT.ViewModels.Evidence;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace INPUT.Services.PartnerApi;

public class EvidenceUploadService : BackgroundService, IRecipient<UploadPartnerEvidenceMessage>, IEvidenceUploadService
{
    /// <summary>
    /// Items that are queued or still uploading, used as a concurrent set; Enqueue always stores
    /// the value 0.
    /// </summary>
    private ConcurrentDictionary<UploadItem, byte> QueuedItems { get; }
    private Channel<UploadItem> Queue { get; }
    /// <summary>
    /// Builders keyed by media type; a media type with no builder falls back to the zip path in
    /// GetUploadFileAsync.
    /// </summary>
    private IReadOnlyDictionary<AggregateMediaType, IAggregateBuilder> AggregateBuilders { get; }
    private IMessenger                                                 _messenger;
    private IPartnerClient                                             _partnerClient;
    private IAuthenticationProvider                                    _authenticationProvider;
    private ITimeZoneProvider                                          _timeZoneProvider;
    private ILocalizer                                                 _stringLocalizer;
    private ITempFileManager                                           _tempFileManager;
    private ILogger<EvidenceUploadService>                             _logger;

    public EvidenceUploadService(IMessenger                                               messenger,
                                 IPartnerClient                                           partnerClient,
                                 IAuthenticationProvider                                  authenticationProvider,
                                 ITimeZoneProvider                                        timeZoneProvider,
                                 ILocalizer                                               stringLocalizer,
                                 IEnumerable<IAggregateFormat>                            aggregateFormats,
                                 ITempFileManager                                         tempFileManager,
                                 ILogger<EvidenceUploadService>                           logger)
    {
        this._messenger                 = messenger;
        this._partnerClient             = partnerClient;
        this._authenticationProvider    = authenticationProvider;
        this._timeZoneProvider          = timeZoneProvider;
        this._stringLocalizer           = stringLocalizer;
        this._tempFileManager           = tempFileManager;
        this._logger                    = logger;
        this.QueuedItems      = new ConcurrentDictionary<UploadItem, byte>();
        // SingleReader matches the single loop in ExecuteAsync, so uploads run one after another
        // in the order they were written.
        this.Queue            = Channel.CreateUnbounded<UploadItem>(new UnboundedChannelOptions { SingleReader = true });
        // Only formats that also implement IAggregateBuilder are kept, and ToDictionary throws if
        // two of them report the same MediaType.
        this.AggregateBuilders = aggregateFormats.OfType<IAggregateBuilder>()
                                                 .ToDictionary(x => x.MediaType, x => x);
    }

    public void Enqueue(IEnumerable<UploadItem> uploadItems)
    {
        foreach (var item in uploadItems)
        {
            // The && short-circuits, so a duplicate item (TryAdd false) is never written to the
            // channel again, and Guard throws. Items earlier in the same sequence stay queued.
            Guard.IsTrue(QueuedItems.TryAdd(item, 0) && Queue.Writer.TryWrite(item));
        }
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // Registration happens only once the host starts the service, and from then on Receive
        // gets UploadPartnerEvidenceMessage.
        this._messenger.RegisterAll(this);

        try
        {
            await foreach (var item in this.Queue.Reader.ReadAllAsync(stoppingToken).ConfigureAwait(false))
            {
                stoppingToken.ThrowIfCancellationRequested();

                try
                {
                    await this.Upload(item, stoppingToken).ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is not OperationCanceledException || !stoppingToken.IsCancellationRequested)
                {
                    this._logger.LogError(ex, "Uploading queued evidence item failed.");
                    item.Fail(ex);
                }
                finally
                {
                    // Removal happens before the count check, so the item that empties the set
                    // triggers the message. For example, with three items queued the message is
                    // sent after the third, unless more items arrive in the meantime.
                    this.QueuedItems.TryRemove(item, out _);

                    // Sends UploadEvidenceCompletedMessage after removing last queued item
                    if (this.QueuedItems.Count == 0)
                    {
                        this._messenger.Send<UploadEvidenceCompletedMessage>();
                    }

                    // Runs after Fail and after removal, so waiters in Receive resume only once
                    // the item has left the set.
                    item.Complete();
                }
            }
        }
        catch (OperationCanceledException) { }
    }

    private async Task<FileInfo?> GetUploadFileAsync(BaseFileInputNode node, DirectoryInfo tempStagingDirectory, CancellationToken token)
    {
        FileInfo? file;
        // For aggregates, a registered builder is used when present; otherwise the aggregate is
        // zipped under its media type name.
        if (node.AggregateInfo.MediaType is not AggregateMediaType.None)
        {
            if (!AggregateBuilders.TryGetValue(node.AggregateInfo.MediaType, out var builder))
            {
                file = await node.AggregateInfo.CompressIntoZipAsync(tempStagingDirectory, node.AggregateInfo.MediaType.ToString(), token).ConfigureAwait(false);
            }
            else
            {
                file = await builder.BuildSingleFileAsync(node.AggregateInfo, tempStagingDirectory, token).ConfigureAwait(false);
            }

            // A null aggregate result falls through to the node's own file path.
            if (file is not null)
            {
                return file;
            }
        }

        var filePath = node.FilePath;

        if (!string.IsNullOrWhiteSpace(filePath))
        {
            return new FileInfo(filePath);
        }

        // Returning null makes Upload skip the item without calling Fail.
        ViewModels.Evidence.Log.NodeMissingOriginalFilePath(_logger, node.GetType().Name, node.Id);
        return null;
    }

    public async Task Upload(UploadItem item, CancellationToken token)
    {
        var auth = await _authenticationProvider.GetAuthResult(token).ConfigureAwait(false);

        // If there is no auth result, agency id or user id, nothing is uploaded and the item is
        // not failed; ExecuteAsync still completes it.
        if (auth is not null && auth.AgencyId is { } agencyId && auth.UserId is { } userId)
        {
            // The whole upload runs inside this callback, which receives the directory used for
            // staging built aggregates.
            await this._tempFileManager.DoInTempDirectory(async tempDir =>
            {
                var file = await this.GetUploadFileAsync(item.FileNode, tempDir, token).ConfigureAwait(false);

                if (file is not null)
                {
                    var node = item.FileNode;

                    try
                    {
                        // The file time comes from node metadata in the current time zone, falling
                        // back to the current UTC time; it is converted to UTC below.
                        var vidDate = node.NodeMetadata.GetFileDateTime(this._timeZoneProvider.Current) ?? DateTime.UtcNow;

                        string? notes = item.FileNode.NodeMetadata.GetNarrativeReportText();
                        // Categories are copied into a new collection, and a text note is attached
                        // only when the narrative text is not blank.
                        var metadata = new UploadEvidenceMetadata(node.Name, userId, vidDate.ToUniversalTime())
                        {
                            Categories = item.Categories is { } evidenceCategories
                                                  ? [..evidenceCategories]
                                                  : null,
                            Notes = notes is not null && !string.IsNullOrWhiteSpace(notes)
                                             ? [new NotesInner(new NotesInnerTextNote(notes, null))]
                                             : null,
                        };

                        string mime = MimeHelper.GetFromFileExtension(file.Extension);
                        // The size is recorded on the item before the upload starts.
                        item.Size = file.Length;
                        var fileData = new UploadEvidenceFileData(file, mime);

                        var request = new UploadEvidenceRequest(metadata, fileData);

                        var response = await _partnerClient.Evidence.UploadStore.UploadEvidenceAsync(agencyId, request, item, null, token).ConfigureAwait(false);

                        // The messenger is notified only after EvidenceId has been written to the
                        // node.
                        if (item.UpdateNodeEvidenceId)
                        {
                            node.EvidenceId = response.EvidenceId;
                            this._messenger.Send<ProjectItemChangedMessage>();
                        }

                        if (item is { CaseId: { } caseId })
                        {
                            // Each entry pairs an "id"-prefixed key with the id text; for evidence
                            // id 42 that gives key "id42" and value "42". The call is retried
                            // through Wait.For with the default retry data.
                            var addToCaseRequest = new AddEvidenceToCaseRequest([new($"id{response.EvidenceId}", response.EvidenceId.ToString())]);
                            await Utilities.Wait.For(() => _partnerClient.Cases.Manage.AddEvidenceToCaseAsync(agencyId, caseId, addToCaseRequest), Utilities.RetryData.Default).ConfigureAwait(false);

                            // Folder linking is tried only when a case id exists, and only after
                            // the case link has succeeded.
                            if (item is { FolderId: { } folderId })
                            {
                                var addToFolderRequest = new AddEvidenceToFolderRequest([new($"id{response.EvidenceId}", response.EvidenceId.ToString())]);
                                await Utilities.Wait.For(() => _partnerClient.Cases.Manage.AddEvidenceToFolderAsync(agencyId, caseId, folderId, addToFolderRequest), Utilities.RetryData.Default).ConfigureAwait(false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception after staging ends here, cancellation included, so it is
                        // recorded on the item and never reaches the catch in ExecuteAsync.
                        ViewModels.Evidence.Log.ErrorUploadingEvidence(this._logger, file.Name, agencyId.ToString(), ex);
                        item.Fail(ex);
                    }
                }
            }, this._logger).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Because this is async void, every exception is caught here and reported through the
    /// deferral, which is disposed on every path.
    /// </summary>
    async void IRecipient<UploadPartnerEvidenceMessage>.Receive(UploadPartnerEvidenceMessage message)
    {
        var @event               = message.GetDeferral();
        ProcessEvidenceJob? job  = null;

        try
        {
            switch (message)
            {
                // A progress job is created only when ShowProgress is set; otherwise UpdateJob
                // does nothing.
                case var _ when 
                                message.ShowProgress:
                {
                    job = new ProcessEvidenceJob(_messenger, _stringLocalizer) { Items = message.UploadItems, State = ProgressState.Processing };
                    break;
                }
            }

            try
            {
                // Enqueue throws on a duplicate item, which lands in the general catch and sets
                // the job to Failure.
                this.Enqueue(message.UploadItems);

                // Each WaitAsync resumes after ExecuteAsync completes that item. If one throws,
                // the job becomes Cancelled or Failure depending on the exception type.
                await Task.WhenAll(message.UploadItems.Select(x => x.WaitAsync()))
                          .ConfigureAwait(false);

                UpdateJob(ProgressState.Success, job);

            }
            catch (OperationCanceledException ex)
            {
                UpdateJob(ProgressState.Cancelled, job);
                @event.Fail(ex);
            }
            catch (Exception ex)
            {
                UpdateJob(ProgressState.Failure, job);
                @event.Fail(ex);
            }
        }
        finally
        {
            @event?.Dispose();
        }

        // Tolerates a null job so that runs without ShowProgress can share the same calls.
        static void UpdateJob(ProgressState state, ProcessEvidenceJob? job)
        {
            if (job is not null)
            {
                job.State = state;
            }
        }
    }
}
