using Norderio.Partner.Api.Client.ExternalManagedEvidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue
/// </summary>
[JsonDiscriminator("radarType")]
[JsonConverter(typeof(V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValueJsonConverter))]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdVideoOverlayMetadataTimeseriesGet200ResponseRadarValue : IValidatableObject
{

}
