using Norderio.Partner.Api.Client.CourtExports.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.CourtExports.Model;

/// <summary>
/// Court export cumulative totals grouped by state.
             /// </summary>
[DataContract(Name = "CourtExportCounts")]
public partial class CourtExportCounts : IValidatableObject
{
    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        yield break;
    }
}
