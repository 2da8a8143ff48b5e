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
    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        yield break;
    }
    /// <summary>
    /// A System.Text.Json converter for <see cref="CourtExportRequestAttributesData" />.
    /// </summary>
    internal class CourtExportRequestAttributesDataJsonConverter : ModelJsonConverter<CourtExportRequestAttributesData>
    {
    }
}
