using Norderio.Investigate.Player;
using Norderio.Partner.Api.Client;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.Interfaces;
using INPUT.Lib.Utilities;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;

namespace INPUT.ViewModels.Cases;

/// <summary>
/// Imports partner case or evidence items into a new input file group and starts their download.
/// </summary>
public class OpenWithImporter : Disposable, IOpenWithImporter
{

    #region Fields
    private readonly IAuthenticationProvider authentication;
    private readonly IPartnerClient partnerClient;
    private readonly IMessenger messenger;
    private readonly Lazy<IFileList> fileList;
    private readonly CaseEvidenceFactory evidenceFactory;
    private readonly CaseListEvidenceFactory caseEvidenceFactory;
    private readonly EvidenceNodeFactory evidenceNodeFactory;
    private readonly Func<ImportEvidenceJob> importJobFactory;
    private readonly ILogger<OpenWithImporter> logger;
    private bool _Disposed;
    private readonly SemaphoreSlim _ImportingEvidenceLock;
    #endregion
    #region Ctor

    /// <summary>
    /// Creates an importer for partner cases and evidence.
    /// </summary>
    /// <param name="authentication">Provides the agency of the current login.</param>
    /// <param name="partnerClient">The partner API client used to retrieve cases and evidence.</param>
    /// <param name="messenger">The app messenger that starts the existing download workflow.</param>
    /// <param name="fileList">The current job file list used to name import groups.</param>
    /// <param name="evidenceFactory">The evidence factory for direct evidence items.</param>
    /// <param name="caseEvidenceFactory">The evidence factory for case-contained items.</param>
    /// <param name="evidenceNodeFactory">The evidence node factory for tree display.</param>
    /// <param name="importJobFactory">Creates the progress job of an import.</param>
    /// <param name="logger">Records non-fatal retrieval failures.</param>
    public OpenWithImporter(
        IAuthenticationProvider authentication,
        IPartnerClient partnerClient,
        IMessenger messenger,
        Lazy<IFileList> fileList,
        CaseEvidenceFactory evidenceFactory,
        CaseListEvidenceFactory caseEvidenceFactory,
        EvidenceNodeFactory evidenceNodeFactory,
        Func<ImportEvidenceJob> importJobFactory,
        ILogger<OpenWithImporter> logger)
    {
        this.authentication = authentication;
        this.partnerClient = partnerClient;
        this.messenger = messenger;
        this.fileList = fileList;
        this.evidenceFactory = evidenceFactory;
        this.caseEvidenceFactory = caseEvidenceFactory;
        this.evidenceNodeFactory = evidenceNodeFactory;
        this.importJobFactory = importJobFactory;
        this.logger = logger;
        _ImportingEvidenceLock = new SemaphoreSlim(1, 1);
    }
    #endregion
    /// <summary>
    /// Only the lock is owned here; the injected services are not disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!_Disposed)
        {
            if (disposing)
            {
                _ImportingEvidenceLock.Dispose();
            }
            _Disposed = true;
        }
    }

    /// <inheritdoc />
    public async Task Import(IReadOnlyList<Guid> cases, IReadOnlyList<Guid> evidence)
    {
        // With nothing to import, no progress job is created.
        if (cases.Count == 0 && evidence.Count == 0)
            return;

        var importJob = importJobFactory.Invoke();
        importJob.State = ProgressState.Processing;

        // Only one import runs at a time; a call made while another holds the lock waits for it
        // to be released.
        await _ImportingEvidenceLock.WaitAsync().ConfigureAwait(false);

        try
        {
            var auth = await authentication
                .GetAuthResult(CancellationToken.None)
                .ConfigureAwait(false);

            // Without an agency for the current login nothing is imported.
            if (auth?.AgencyId is not Guid agencyId)
            {
                importJob.State = ProgressState.Failure;
                return;
            }

            // Evidence ids take precedence: when both lists are non-empty, the case ids are
            // ignored.
            List<CaseEvidenceViewModel> results = evidence is not null && evidence.Count >= 1
                ? await FetchEvidence(agencyId, evidence).ConfigureAwait(false)
                : cases is not null && cases.Count >= 1
                    ? await FetchCases(agencyId, cases).ConfigureAwait(false)
                    : new List<CaseEvidenceViewModel>();

            // No group is named or sent when every lookup failed or returned nothing.
            if (results.Count == 0)
            {
                importJob.State = ProgressState.Failure;
                return;
            }

            var newGroup = new FileGroupInputNode(fileList.Value.NextGroupName());
            // Streaming details must be loaded before filtering, because the filter below needs
            // StreamingFileId.
            await Parallel.ForEachAsync(results, async delegate (CaseEvidenceViewModel vm, CancellationToken _)
            {
                await vm.FetchStreamingInfo().ConfigureAwait(continueOnCapturedContext: false);
            }).ConfigureAwait(continueOnCapturedContext: false);

            #region Creates and adds file input nodes
            // Items without an original or a streaming file id are skipped; if none remain, an
            // empty group is still sent for download.
            newGroup.Children.AddRange(
                results.Where(x => x is not null && x.OriginalFileId != null && x.StreamingFileId != null)
                .Select(x => evidenceNodeFactory.Invoke(x, string.Empty))
            );
            #endregion
            #region Sends message to download files


            var message = new DownloadPartnerEvidenceMessage(
                [
                    newGroup
                ]);
            messenger.Send(message);
            // The job becomes Success only when the download wait completes normally; a fault
            // makes it Failure and a cancellation Cancelled. This continuation is not awaited, so
            // Import returns before the download ends.
            message.WaitAsync().ContinueWith(t => { importJob.State = t.IsCanceled ? ProgressState.Cancelled : t.IsFaulted ? ProgressState.Failure : ProgressState.Success; }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default);
            #endregion
        }
        finally
        {
            // Released on every path that acquired the lock, including the early returns above and
            // thrown exceptions.
            _ImportingEvidenceLock.Release();
        }
    }

    /// <summary>
    /// Fetches case containers in parallel while preserving the requested case order.
    /// This avoids waiting for each container lookup before starting the next one.
    /// </summary>
    private async Task<List<CaseEvidenceViewModel>> FetchCases(Guid agencyId, IReadOnlyList<Guid> cases)
    {
        // Each slot holds one case's evidence at its request index, so the flattened result keeps
        // the requested case order even though lookups finish out of order. A case that failed
        // leaves its slot null.
        var results = new List<CaseEvidenceViewModel>[cases.Count];

        await Parallel.ForEachAsync(
            cases.Zip(Enumerable.Range(0, cases.Count)),
            async (pair, token) =>
            {
                var id = pair.Item1;
                var index = pair.Item2;

                try
                {
                    var response = await partnerClient.Cases.Discover
                        .GetCaseAsync(agencyId, id)
                        .ConfigureAwait(false);

                    // The case's evidence is listed a page at a time until its total has arrived or
                    // a page comes back empty; the slot is filled only once every page has arrived.
                    var caseEvidence = new List<CaseEvidenceViewModel>();
                    for (int count = 0, total = 1; count < total;)
                    {
                        var evidence = await partnerClient.Evidence.Discover.ListEvidenceAsync(
                            agencyId,
                            caseId: id.ToString(),
                            offset: count,
                            cancellationToken: token)
                            .ConfigureAwait(false);
                        total = evidence.Data.Count > 0 ? evidence.Meta.Count : 0;
                        count += evidence.Data.Count;

                        caseEvidence.AddRange(evidence.Data
                            .Select(evidence => caseEvidenceFactory.Invoke(response.Data, agencyId, evidence)));
                    }

                    results[index] = caseEvidence;
                }
                catch (Exception e)
                {
                    // One missing case should not prevent the other cases from importing.
                    Log.ErrorRetrievingCaseEvidence(logger, id.ToString(), agencyId.ToString(), e);
                }
            }).ConfigureAwait(false);

        // Null slots from failed cases are treated as empty, so they drop out instead of throwing.
        return results
            .SelectMany(x => x ?? new List<CaseEvidenceViewModel>())
            .OfType<CaseEvidenceViewModel>()
            .ToList();
    }

    /// <summary>
    /// Fetches standalone evidence in parallel while preserving the requested evidence order.
    /// </summary>
    private async Task<List<CaseEvidenceViewModel>> FetchEvidence(Guid agencyId, IReadOnlyList<Guid> evidence)
    {
        // Each slot is written by exactly one iteration at its own index, so no lock is needed. A
        // slot stays null when that item failed.
        var results = new CaseEvidenceViewModel[evidence.Count];

        await Parallel.ForEachAsync(
            evidence.Zip(Enumerable.Range(0, evidence.Count)),
            async (pair, token) =>
            {
                var id = pair.Item1;
                var index = pair.Item2;

                try
                {
                    var response = await partnerClient.Evidence.Discover.GetEvidenceAsync(
                        agencyId,
                        id)
                        .ConfigureAwait(false);

                    results[index] = evidenceFactory.Invoke(response.Data, agencyId);
                }
                catch (Exception e)
                {
                    // Keep importing remaining evidence when one item is unavailable.
                    Log.ErrorRetrievingEvidence(logger, id, e);
                }
            }).ConfigureAwait(false);

        // OfType drops the null slots left by failed lookups while keeping the requested order of
        // the rest.
        return results.OfType<CaseEvidenceViewModel>().ToList();
    }
}
