using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// Defines V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseData
/// </summary>
[JsonConverter(typeof(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseData.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseDataJsonConverter))]
[DataContract(Name = "_v1_agencies__agencyId_evidence__evidenceId__access_list_get_200_response_data")]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseData : IValidatableObject
{

}
