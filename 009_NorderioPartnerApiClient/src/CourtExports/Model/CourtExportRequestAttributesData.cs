using Norderio.Partner.Api.Client.CourtExports.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.CourtExports.Model;

/// <summary>
/// Defines CourtExportRequestAttributesData
/// </summary>
[JsonConverter(typeof(CourtExportRequestAttributesData.CourtExportRequestAttributesDataJsonConverter))]
[DataContract(Name = "CourtExportRequestAttributes_data")]
public partial class CourtExportRequestAttributesData : IValidatableObject
{

}
