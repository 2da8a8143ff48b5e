/*
 * Delegate that builds a case evidence view model from partner API evidence data and an agency id.
 */
namespace INPUT.ViewModels.Cases {
    using System;

    public delegate CaseEvidenceViewModel CaseEvidenceFactory(Norderio.Partner.Api.Client.Evidence.Model.GetEvidence200ResponseData userEvidence, Guid agencyId);
}
