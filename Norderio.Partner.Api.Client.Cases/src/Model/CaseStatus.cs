using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// The current status of the Case:
    /// { "open", "plea_bargained", "dismissed", "tried_won", "tried_lost", "deleted", "deleting", "inactive" }
    /// </summary>
    /// <value>The current status of the Case:
    /// { "open", "plea_bargained", "dismissed", "tried_won", "tried_lost", "deleted", "deleting", "inactive" }</value>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CaseStatus
    {
        /// <summary>
        /// Enum Open for value: open
        /// </summary>
        [EnumMember(Value = "open")]
        Open = 1,

        /// <summary>
        /// Enum PleaBargained for value: plea_bargained
        /// </summary>
        [EnumMember(Value = "plea_bargained")]
        PleaBargained = 2,

        /// <summary>
        /// Enum Dismissed for value: dismissed
        /// </summary>
        [EnumMember(Value = "dismissed")]
        Dismissed = 3,

        /// <summary>
        /// Enum TriedWon for value: tried_won
        /// </summary>
        [EnumMember(Value = "tried_won")]
        TriedWon = 4,

        /// <summary>
        /// Enum TriedLost for value: tried_lost
        /// </summary>
        [EnumMember(Value = "tried_lost")]
        TriedLost = 5,

        /// <summary>
        /// Enum Deleted for value: deleted
        /// </summary>
        [EnumMember(Value = "deleted")]
        Deleted = 6,

        /// <summary>
        /// Enum Deleting for value: deleting
        /// </summary>
        [EnumMember(Value = "deleting")]
        Deleting = 7,

        /// <summary>
        /// Enum Inactive for value: inactive
        /// </summary>
        [EnumMember(Value = "inactive")]
        Inactive = 8
    }
}
