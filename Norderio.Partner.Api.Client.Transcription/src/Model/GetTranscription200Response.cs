using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Transcription.Model
{
    /// <summary>
    /// The transcript of a piece of evidence.
    /// </summary>
    [DataContract(Name = "GetTranscription_200_response")]
    public class GetTranscription200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTranscription200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetTranscription200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTranscription200Response" /> class.
        /// </summary>
        /// <param name="data">The transcript.</param>
        public GetTranscription200Response(NorderioTranscript data = default)
        {
            Data = data;
        }

        /// <summary>
        /// The transcript.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public NorderioTranscript Data { get; set; }
    }
}
