using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Transcription.Model
{
    /// <summary>
    /// NorderioTranscriptVerifier
    /// </summary>
    [DataContract(Name = "NorderioTranscriptVerifier")]
    public class NorderioTranscriptVerifier
    {
    }
}
