using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Transcription.Model
{
    /// <summary>
    /// NorderioTranscriptSpeakerIdMappingKey
    /// </summary>
    [DataContract(Name = "NorderioTranscriptSpeakerIdMappingKey")]
    public class NorderioTranscriptSpeakerIdMappingKey
    {
    }
}
