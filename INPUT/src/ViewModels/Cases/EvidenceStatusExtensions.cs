/*
 * Counts evidence as pending for any status other than Error, Expired or Reject.
 */
using Norderio.Partner.Api.Client.Evidence.Model;

namespace INPUT.ViewModels.Cases;

public static class EvidenceStatusExtensions
{
    public static bool IsPending(this EvidenceStatus status) => status switch
    {
        EvidenceStatus.Error or EvidenceStatus.Expired or EvidenceStatus.Reject => false,
        _ => true,
    };
}
