using Norderio.Partner.Api.Client.CourtExports.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.CourtExports.Model;

/// <summary>
/// Defines V1AgenciesAgencyIdCourtExportsPostRequestData
/// </summary>
[JsonConverter(typeof(V1AgenciesAgencyIdCourtExportsPostRequestData.V1AgenciesAgencyIdCourtExportsPostRequestDataJsonConverter))]
public partial class V1AgenciesAgencyIdCourtExportsPostRequestData : IValidatableObject
{

}
