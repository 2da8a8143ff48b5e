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
    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        yield break;
    }
    /// <summary>
    /// A System.Text.Json converter for <see cref="V1AgenciesAgencyIdCourtExportsPostRequestData" />.
    /// </summary>
    internal class V1AgenciesAgencyIdCourtExportsPostRequestDataJsonConverter : ModelJsonConverter<V1AgenciesAgencyIdCourtExportsPostRequestData>
    {
    }
}
