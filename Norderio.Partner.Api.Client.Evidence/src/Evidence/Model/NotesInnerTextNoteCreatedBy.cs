using System;
using System.Text;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norderio.Partner.Api.Client.Evidence.Model {
    /// <summary>
    /// NotesInnerTextNoteCreatedBy
    /// </summary>
    [DataContract(Name = "notes_inner_textNote_createdBy")]
    public class NotesInnerTextNoteCreatedBy : IEquatable<NotesInnerTextNoteCreatedBy>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotesInnerTextNoteCreatedBy" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected NotesInnerTextNoteCreatedBy() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="NotesInnerTextNoteCreatedBy" /> class.
        /// </summary>
        /// <param name="timestamp">timestamp.</param>
        /// <param name="actor">actor.</param>
        public NotesInnerTextNoteCreatedBy(DateTime timestamp = default(DateTime), NotesInnerTextNoteCreatedByActor actor = default(NotesInnerTextNoteCreatedByActor))
        {
            this.Timestamp = timestamp;
            this.Actor = actor;
        }

        /// <summary>
        /// Gets or Sets Timestamp
        /// </summary>
        [DataMember(Name = "timestamp", EmitDefaultValue = false)]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Gets or Sets Actor
        /// </summary>
        [DataMember(Name = "actor", EmitDefaultValue = false)]
        public NotesInnerTextNoteCreatedByActor Actor { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(kj.axh(46215));
            // Timestamp is formatted with the current culture through StringBuilder.Append, so
            // this text differs between machines and is not meant for parsing.
            sb.Append(kj.axh(46306)).Append(Timestamp).Append(kj.axh(46292));
            sb.Append(kj.axh(46290)).Append(Actor).Append(kj.axh(46292));
            sb.Append(kj.axh(46280));
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as NotesInnerTextNoteCreatedBy);
        }

        /// <summary>
        /// Returns true if NotesInnerTextNoteCreatedBy instances are equal
        /// </summary>
        /// <param name="input">Instance of NotesInnerTextNoteCreatedBy to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(NotesInnerTextNoteCreatedBy input)
        {
            NotesInnerTextNoteCreatedBy that = input;
if (that == null)
{
                return false;
}
// Timestamp is a DateTime value, so it is compared by ticks; two timestamps with the same ticks
// but different Kind still count as equal.
if ((
                    Timestamp == that.Timestamp ||
                    (Timestamp != null &&
                    Timestamp.Equals(that.Timestamp))
                )
                    && 
                    (
                    Actor == that.Actor ||
                    (Actor != null &&
                    Actor.Equals(that.Actor))
)
) return true;
return false;
        }



        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Hashes Timestamp then Actor, the same fields Equals compares, so equal instances
            // hash alike.
            HashCode hashCode = new HashCode();
            hashCode.Add(Timestamp);
            hashCode.Add(Actor);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No range rule applies to Timestamp, so a default value passes validation.
            yield break;
        }
    }

}
