using Norderio.Partner.Api.Client.CourtExports.Model;
using Norderio.Partner.Api.Client.Shared;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.CourtExports.Model;

/// <summary>
/// List court exports response.
             /// </summary>
[DataContract(Name = "CourtExportListResponse")]
public partial class CourtExportListResponse : IValidatableObject
{
    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        yield break;
    }
}
