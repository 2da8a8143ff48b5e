/*
 * Holds the data part of the video overlay timeseries response and ties it to System.Text.Json
 * through the nested converter named in its JsonConverter attribute. That converter derives from
 * ModelJsonConverter and declares no members of its own, so reading and writing follow the base
 * class entirely. Validate yields nothing, so validation adds no errors for this type.
 */
using Norderio.Partner.Api.Client.ExternalManagedEvidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.ExternalManagedEvidence.Model;

/// <summary>
/// V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseData
/// </summary>
[JsonConverter(typeof(V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseData.V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseDataJsonConverter))]
[DataContract(Name = "_v1_agencies__agencyId_evidence__evidenceId__video_overlay_metadata_timeseries_get_200_response_data")]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseData : IValidatableObject
{
    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        // The iterator ends immediately, and the empty sequence means the instance is treated as
        // valid.
        yield break;
    }
    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseData" />.
    /// </summary>
    internal class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseDataJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseData>
    {
    }
}
