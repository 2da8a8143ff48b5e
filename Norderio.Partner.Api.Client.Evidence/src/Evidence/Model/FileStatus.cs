using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// Defines FileStatus
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum FileStatus
{
    /// <summary>
    /// Enum Start for "start"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "start")]
    Start = 1,

    /// <summary>
    /// Enum Available for "available"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "available")]
    Available = 2,

    /// <summary>
    /// Enum PendingDeletion for "pending_deletion"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "pending_deletion")]
    PendingDeletion = 3,

    /// <summary>
    /// Enum Deleted for "deleted"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "deleted")]
    Deleted = 4,

    /// <summary>
    /// Enum Errored for "errored"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "errored")]
    Errored = 5,

    /// <summary>
    /// Enum Purged for "purged"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "purged")]
    Purged = 6,

    /// <summary>
    /// Enum Unknown for "unknown"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "unknown")]
    Unknown = 7
}
