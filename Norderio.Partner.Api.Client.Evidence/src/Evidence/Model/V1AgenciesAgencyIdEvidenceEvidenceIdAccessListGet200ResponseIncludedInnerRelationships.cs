using Norderio.Partner.Api.Client.Shared;
using System.Buffers;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;


namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// User object relationships.
/// </summary>
[JsonConverter(typeof(V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerRelationshipsJsonConverter))]
[DataContract(Name = "_v1_agencies__agencyId_evidence__evidenceId__access_list_get_200_response_included_inner_relationships")]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200ResponseIncludedInnerRelationships : IValidatableObject
{

}
