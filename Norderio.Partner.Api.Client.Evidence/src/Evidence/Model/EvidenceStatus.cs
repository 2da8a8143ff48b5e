using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Evidence.Model;

/// <summary>
/// Defines EvidenceStatus
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum EvidenceStatus
{
    /// <summary>
    /// Enum Deleted for "deleted"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "deleted")]
    Deleted = 1,

    /// <summary>
    /// Enum Deleting for "deleting"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "deleting")]
    Deleting = 2,

    /// <summary>
    /// Enum Excluded for "excluded"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "excluded")]
    Excluded = 3,

    /// <summary>
    /// Enum Active for "active"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "active")]
    Active = 4,

    /// <summary>
    /// Enum Preview for "preview"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "preview")]
    Preview = 5,

    /// <summary>
    /// Enum Uploading for "uploading"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "uploading")]
    Uploading = 6,

    /// <summary>
    /// Enum Recording for "recording"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "recording")]
    Recording = 7,

    /// <summary>
    /// Enum Processing for "processing"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "processing")]
    Processing = 8,

    /// <summary>
    /// Enum PendingTriage for "pending triage"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "pending triage")]
    PendingTriage = 9,

    /// <summary>
    /// Enum Declined for "declined"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "declined")]
    Declined = 10,

    /// <summary>
    /// Enum PreparingToArchiveV2 for "preparing_to_archive_v2"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "preparing_to_archive_v2")]
    PreparingToArchiveV2 = 11,

    /// <summary>
    /// Enum ArchivingV2 for "archiving_v2"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "archiving_v2")]
    ArchivingV2 = 12,

    /// <summary>
    /// Enum ArchivedV2 for "archived_v2"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "archived_v2")]
    ArchivedV2 = 13,

    /// <summary>
    /// Enum HydratingV2 for "hydrating_v2"
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "hydrating_v2")]
    HydratingV2 = 14,

    // The states below are the ones the app reads; their wire names are not in the source.
    Error = 20,
    Expired = 21,
    Reject = 22
}
