using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Cases.Model
{
    /// <summary>
    /// Defines RetentionType
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RetentionType
    {
        /// <summary>
        /// Enum Indefinite for value: Indefinite
        /// </summary>
        [EnumMember(Value = "Indefinite")]
        Indefinite = 1,

        /// <summary>
        /// Enum Evidence for value: Evidence
        /// </summary>
        [EnumMember(Value = "Evidence")]
        Evidence = 2,

        /// <summary>
        /// Enum Date for value: Date
        /// </summary>
        [EnumMember(Value = "Date")]
        Date = 3,

        /// <summary>
        /// Enum None for value: None
        /// </summary>
        [EnumMember(Value = "None")]
        None = 4
    }
}
