/*
 * Declares the data contract for the response of the video overlay metadata timeseries GET in the
 * ExternalManagedEvidence model namespace. Validation through IValidatableObject always yields an
 * empty sequence, so no instance is ever reported invalid.
 */
using Norderio.Partner.Api.Client.ExternalManagedEvidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.ExternalManagedEvidence.Model;

/// <summary>
/// V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response
/// </summary>
[DataContract(Name = "_v1_agencies__agencyId_evidence__evidenceId__video_overlay_metadata_timeseries_get_200_response")]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200Response : IValidatableObject
{
    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        // No rule is checked; the enumerator completes with zero results.
        yield break;
    }
}
