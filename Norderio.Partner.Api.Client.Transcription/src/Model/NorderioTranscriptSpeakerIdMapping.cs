using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Transcription.Model
{
    /// <summary>
    /// Wrapper holding one speaker key. Its contract name ties it to the transcript's
    /// speakerIdMapping field.
    /// </summary>
    [DataContract(Name = "NorderioTranscript_speakerIdMapping")]
    public class NorderioTranscriptSpeakerIdMapping : IEquatable<NorderioTranscriptSpeakerIdMapping>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NorderioTranscriptSpeakerIdMapping" /> class.
        /// </summary>
        /// <param name="key">key.</param>
        [JsonConstructorAttribute]
        protected NorderioTranscriptSpeakerIdMapping() { }
        /// <summary>
        /// Unlike the transcript constructor, this one accepts a null key without throwing.
        /// </summary>
        public NorderioTranscriptSpeakerIdMapping(NorderioTranscriptSpeakerIdMappingKey key = default(NorderioTranscriptSpeakerIdMappingKey))
        {
            // The key object is kept by reference.
            this.Key = key;
        }
        
        /// <summary>
        /// Gets or Sets Key
        /// </summary>
        [DataMember(Name = "key", EmitDefaultValue = false)]
        public NorderioTranscriptSpeakerIdMappingKey Key { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class NorderioTranscriptSpeakerIdMapping {\n");
            // A null Key prints as an empty value.
            sb.Append("  Key: ").Append(Key).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // A null Key is left out of the JSON because EmitDefaultValue is false.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // An argument of another type, or null, compares unequal.
            return this.Equals(input as NorderioTranscriptSpeakerIdMapping);
        }

        /// <summary>
        /// Returns true if NorderioTranscriptSpeakerIdMapping instances are equal
        /// </summary>
        /// <param name="input">Instance of NorderioTranscriptSpeakerIdMapping to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(NorderioTranscriptSpeakerIdMapping input)
        {
            // A null argument is never equal, even when this Key is null.
            if (input == null)
                return false;

            // Two mappings whose keys are both null compare equal.
            return 
                (
                    this.Key == input.Key ||
                    (this.Key != null &&
                    this.Key.Equals(input.Key))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Hashes the same single field that Equals compares, so equal mappings give equal hash
            // codes. A null Key is allowed.
            HashCode hashCode = new HashCode();
            hashCode.Add(this.Key);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked here, so validation always succeeds, even with a null Key.
            yield break;
        }
    }
}
