using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Transcription.Model
{
    /// <summary>
    /// Defines TranscriptStatus
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TranscriptStatus
    {
        /// <summary>
        /// Enum Submitted for value: Submitted
        /// </summary>
        [EnumMember(Value = "Submitted")]
        Submitted = 1,

        /// <summary>
        /// Enum Transcribing for value: Transcribing
        /// </summary>
        [EnumMember(Value = "Transcribing")]
        Transcribing = 2,

        /// <summary>
        /// Enum Processing for value: Processing
        /// </summary>
        [EnumMember(Value = "Processing")]
        Processing = 3,

        /// <summary>
        /// Enum Completed for value: Completed
        /// </summary>
        [EnumMember(Value = "Completed")]
        Completed = 4,

        /// <summary>
        /// Enum Retrying for value: Retrying
        /// </summary>
        [EnumMember(Value = "Retrying")]
        Retrying = 5,

        /// <summary>
        /// Enum Failed for value: Failed
        /// </summary>
        [EnumMember(Value = "Failed")]
        Failed = 6,

        /// <summary>
        /// Enum NotFound for value: NotFound
        /// </summary>
        [EnumMember(Value = "NotFound")]
        NotFound = 7,

        /// <summary>
        /// Enum Cancelled for value: Cancelled
        /// </summary>
        [EnumMember(Value = "Cancelled")]
        Cancelled = 8,

        /// <summary>
        /// Enum Deleted for value: Deleted
        /// </summary>
        [EnumMember(Value = "Deleted")]
        Deleted = 9
    }
}
