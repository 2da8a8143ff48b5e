using Norderio.Partner.Api.Client.CourtExports.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// WriteBlock400Response
/// </summary>
[DataContract(Name = "WriteBlock_400_response")]
public partial class WriteBlock400Response : IValidatableObject
{

}
