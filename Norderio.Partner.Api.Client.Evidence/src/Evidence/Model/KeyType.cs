using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// Redaction Key Type
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum KeyType
{
    /// <summary>
    /// Enum Text for "text"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "text")]
    Text = 1,

    /// <summary>
    /// Enum Regex for "regex"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "regex")]
    Regex = 2,

    /// <summary>
    /// Enum List for "list"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "list")]
    List = 3
}
