using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// Defines V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequestData
/// </summary>
[JsonConverter(typeof(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequestData.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequestDataJsonConverter))]
[DataContract(Name = "_v1_agencies__agencyId_evidence__evidenceId__access_list_members_external_delete_request_data")]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalDeleteRequestData : IValidatableObject
{

}
