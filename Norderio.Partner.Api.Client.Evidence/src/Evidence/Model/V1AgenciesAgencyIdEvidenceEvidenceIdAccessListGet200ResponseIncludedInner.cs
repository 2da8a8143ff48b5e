using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInner
/// </summary>
[JsonDiscriminator("type")]
[JsonConverter(typeof(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerJsonConverter))]
[DataContract(Name = "_v1_agencies__agencyId_evidence__evidenceId__access_list_get_200_response_included_inner")]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInner : IValidatableObject
{

}
