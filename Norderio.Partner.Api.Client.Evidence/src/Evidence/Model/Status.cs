using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// Defines Status
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum Status
{
    /// <summary>
    /// Enum Enabled for "enabled"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "enabled")]
    Enabled = 1,

    /// <summary>
    /// Enum Disabled for "disabled"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "disabled")]
    Disabled = 2
}
