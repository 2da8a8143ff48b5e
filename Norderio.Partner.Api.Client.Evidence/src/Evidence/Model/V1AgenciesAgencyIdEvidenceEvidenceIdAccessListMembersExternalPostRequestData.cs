using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// Defines V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestData
/// </summary>
[JsonConverter(typeof(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestData.V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestDataJsonConverter))]
[DataContract(Name = "_v1_agencies__agencyId_evidence__evidenceId__access_list_members_external_post_request_data")]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestData : IValidatableObject
{

}
