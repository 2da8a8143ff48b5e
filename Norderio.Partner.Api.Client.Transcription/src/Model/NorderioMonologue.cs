using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Transcription.Model
{
    /// <summary>
    /// One stretch of speech in a transcript.
    /// </summary>
    [DataContract(Name = "NorderioMonologue")]
    public class NorderioMonologue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NorderioMonologue" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected NorderioMonologue() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="NorderioMonologue" /> class.
        /// </summary>
        /// <param name="elements">The words and punctuation of the monologue.</param>
        public NorderioMonologue(List<NorderioElement> elements = default)
        {
            Elements = elements;
        }

        /// <summary>
        /// The words and punctuation of the monologue.
        /// </summary>
        [DataMember(Name = "elements", EmitDefaultValue = false)]
        public List<NorderioElement> Elements { get; set; }
    }
}
