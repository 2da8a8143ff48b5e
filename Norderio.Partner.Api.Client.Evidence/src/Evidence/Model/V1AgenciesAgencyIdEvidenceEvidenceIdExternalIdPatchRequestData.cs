using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// Defines V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequestData
/// </summary>
[JsonConverter(typeof(V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequestData.V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequestDataJsonConverter))]
[DataContract(Name = "_v1_agencies__agencyId_evidence__evidenceId__external_id_patch_request_data")]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequestData : IValidatableObject
{

}
