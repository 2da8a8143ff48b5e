/*
 * Holds one piece of case evidence and, on request, fills in its original and streaming file ids
 * from the partner API. FetchStreamingInfo needs EvidenceId and AgencyId set first. EvidenceStatus
 * is the only property that raises change notification.
 */
using System.Threading.Tasks;

using Norderio.Partner.Api.Client;
using Norderio.Partner.Api.Client.Evidence.Api;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Extensions;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Cases;

public partial class CaseEvidenceViewModel : CaseItemViewModel
{
    private readonly IPartnerClient _partnerClient;
    private readonly ILogger<CaseEvidenceViewModel> _logger;

    /// <inheritdoc />
    public CaseEvidenceViewModel(
        IMessenger messenger,
        IPartnerClient partnerClient,
        ILogger<CaseEvidenceViewModel> logger) : base(messenger)
    {
        _partnerClient = partnerClient;
        _logger = logger;
    }

    public Guid? EvidenceId { get; set; }
    public Guid? OriginalFileId { get; set; }
    public Guid? StreamingFileId { get; set; }

    public Guid? AgencyId { get; set; }
    public Guid? CaseId { get; set; }
    public string? ExternalId { get; set; }

    public DateTime? RecordedOnDate { get; set; }
    public DateTime? UploadedOnDate { get; set; }

    public async Task FetchStreamingInfo()
    {
        // The property pattern checks that both ids are non-null and binds their values at once;
        // if either is missing, the method returns and the file ids keep their old values.
        if (this is not
            {
                EvidenceId: { } evidenceId,
                AgencyId: { } agencyId
            })
        {
            return;
        }

        try
        {
            // ConfigureAwait(false) means the assignments below may run off the calling context.
            var response = await _partnerClient.Evidence.Discover.GetEvidenceAsync(agencyId, evidenceId).ConfigureAwait(false);

            OriginalFileId = response.GetOriginalFileId();
            StreamingFileId = response.GetStreamingFileId();
        }
        catch (Exception e)
        {
            // Errors are logged and swallowed, so a caller awaiting this method cannot tell
            // failure from success.
            Log.ErrorRetrievingEvidence(_logger, evidenceId, e);
        }
    }

    [ObservableProperty] private EvidenceStatus? _evidenceStatus;
}
