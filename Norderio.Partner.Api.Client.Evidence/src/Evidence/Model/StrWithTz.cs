using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;
using OpenAPIDateConverter = Norderio.Partner.Api.Client.Shared.OpenAPIDateConverter;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// A datetime value.
/// </summary>
[JsonConverter(typeof(StrWithTzJsonConverter))]
[DataContract(Name = "StrWithTz")]
public partial class StrWithTz : IValidatableObject
{

}
