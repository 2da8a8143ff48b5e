using Norderio.Partner.Api.Client.CourtExports.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.CourtExports.Model;

/// <summary>
/// CourtExport object.
             /// </summary>
[DataContract(Name = "CourtExport_data")]
public partial class CourtExportData : IValidatableObject
{
    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        yield break;
    }
}
