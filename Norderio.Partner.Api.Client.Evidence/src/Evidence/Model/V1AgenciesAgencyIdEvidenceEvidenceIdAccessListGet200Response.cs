using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;
using OpenAPIDateConverter = Norderio.Partner.Api.Client.Shared.OpenAPIDateConverter;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response
/// </summary>
[DataContract(Name = "_v1_agencies__agencyId_evidence__evidenceId__access_list_get_200_response")]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdAccessListGet200Response : IValidatableObject
{

}
