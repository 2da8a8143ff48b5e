using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Transcription.Model
{
    /// <summary>
    /// The state of a transcription request.
    /// </summary>
    [DataContract(Name = "GetTranscriptionStatus_200_response")]
    public class GetTranscriptionStatus200Response
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTranscriptionStatus200Response" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected GetTranscriptionStatus200Response() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTranscriptionStatus200Response" /> class.
        /// </summary>
        /// <param name="data">data.</param>
        public GetTranscriptionStatus200Response(GetTranscriptionStatus200ResponseData data = default)
        {
            Data = data;
        }

        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public GetTranscriptionStatus200ResponseData Data { get; set; }
    }
}
