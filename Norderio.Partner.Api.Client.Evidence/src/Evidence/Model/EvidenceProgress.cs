using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// Processing progress object.
/// </summary>
[DataContract(Name = "Evidence_progress")]
public partial class EvidenceProgress : IValidatableObject
{

}
