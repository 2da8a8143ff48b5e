/*
 * Declares the data contract for the response of the court export list GET. Validation through
 * IValidatableObject yields nothing, so no instance is ever reported invalid.
 */
using Norderio.Partner.Api.Client.CourtExports.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.CourtExports.Model;

/// <summary>
/// V1AgenciesAgencyIdCourtExportsGet200Response
/// </summary>
[DataContract(Name = "_v1_agencies__agencyId_court_exports_get_200_response")]
public partial class V1AgenciesAgencyIdCourtExportsGet200Response : IValidatableObject
{
    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        // An empty sequence is returned, meaning no property rule is checked.
        yield break;
    }
}
