using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Transcription.Model
{
    /// <summary>
    /// The language a transcription is made in.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TranscriptLocale
    {
        [EnumMember(Value = "en-US")]
        EnUS = 1
    }
}
