using Norderio.Partner.Api.Client.Shared;
using System.Buffers;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;


namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest
/// </summary>
[JsonConverter(typeof(V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequestJsonConverter))]
public partial class V1AgenciesAgencyIdEvidenceEvidenceIdExternalIdPatchRequest
{

}
