using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestDataEmailsInner
/// </summary>
[JsonDiscriminator("type")]
[JsonConverter(typeof(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestDataEmailsInnerJsonConverter))]
[DataContract(Name = "_v1_agencies__agencyId_evidence__evidenceId__access_list_members_external_post_request_data_emails_inner")]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListMembersExternalPostRequestDataEmailsInner : IValidatableObject
{

}
