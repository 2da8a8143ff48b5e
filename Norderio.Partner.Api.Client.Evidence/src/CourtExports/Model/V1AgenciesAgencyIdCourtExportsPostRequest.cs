using Norderio.Partner.Api.Client.CourtExports.Model;
using Norderio.Partner.Api.Client.Shared;
using System.Buffers;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;


namespace Norderio.Partner.Api.Client.CourtExports.Model;

/// <summary>
/// V1AgenciesAgencyIdCourtExportsPostRequest
/// </summary>
[JsonConverter(typeof(V1AgenciesAgencyIdCourtExportsPostRequestJsonConverter))]
public partial class V1AgenciesAgencyIdCourtExportsPostRequest
{

}
