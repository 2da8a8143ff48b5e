using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Transcription.Model
{
    /// <summary>
    /// A word or punctuation mark of a transcript, with its time span in seconds.
    /// </summary>
    [DataContract(Name = "NorderioElement")]
    public class NorderioElement
    {
        /// <summary>
        /// Kind of the element.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TypeEnum
        {
            [EnumMember(Value = "word")]
            Word = 1,

            [EnumMember(Value = "punctuation")]
            Punctuation = 2
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NorderioElement" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected NorderioElement() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="NorderioElement" /> class.
        /// </summary>
        /// <param name="type">Kind of the element.</param>
        /// <param name="value">Text of the element.</param>
        /// <param name="edited">Whether the element was changed by hand.</param>
        /// <param name="tStart">Start in seconds.</param>
        /// <param name="tEnd">End in seconds.</param>
        /// <param name="confidence">Confidence of the recognition, 0 to 1.</param>
        public NorderioElement(TypeEnum type = default, string value = default, bool edited = false, double tStart = default, double tEnd = default, double confidence = default)
        {
            Type = type;
            Value = value;
            Edited = edited;
            TStart = tStart;
            TEnd = tEnd;
            Confidence = confidence;
        }

        /// <summary>
        /// Kind of the element.
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public TypeEnum? Type { get; set; }

        /// <summary>
        /// Text of the element.
        /// </summary>
        [DataMember(Name = "value", EmitDefaultValue = false)]
        public string Value { get; set; }

        /// <summary>
        /// Whether the element was changed by hand.
        /// </summary>
        [DataMember(Name = "edited", EmitDefaultValue = true)]
        public bool Edited { get; set; }

        /// <summary>
        /// Start in seconds.
        /// </summary>
        [DataMember(Name = "ts", EmitDefaultValue = false)]
        public double TStart { get; set; }

        /// <summary>
        /// End in seconds.
        /// </summary>
        [DataMember(Name = "end_ts", EmitDefaultValue = false)]
        public double TEnd { get; set; }

        /// <summary>
        /// Confidence of the recognition, 0 to 1.
        /// </summary>
        [DataMember(Name = "confidence", EmitDefaultValue = false)]
        public double Confidence { get; set; }
    }
}
