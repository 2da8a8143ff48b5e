using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// Defines IngestionStatus
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum IngestionStatus
{
    /// <summary>
    /// Enum Active for "active"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "active")]
    Active = 1,

    /// <summary>
    /// Enum Preview for "preview"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "preview")]
    Preview = 2,

    /// <summary>
    /// Enum Cancelled for "cancelled"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "cancelled")]
    Cancelled = 3,

    /// <summary>
    /// Enum Completed for "completed"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "completed")]
    Completed = 4
}
